/*
 * Plain data holder pairing a name and prfabName with four WolfPackSkillValues sets.
 */
using UnityEngine;

namespace zenrara
{
public class WolfPackData {
	public string name;
	public string prfabName;		
	public WolfPackSkillValues userValues;		
	public WolfPackSkillValues maxValues;		
	public WolfPackSkillValues wolfValues;
	public WolfPackSkillValues totalValues;
}
}
