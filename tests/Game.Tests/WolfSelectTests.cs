// The wolf select menu and its upgrade shop, reached from the main menu's Wolfout button.
using System.Linq;
using UnityEngine;
using Xunit;
using zenrara;

public class WolfSelectTests : WolfoutHarness {

	// The skill row's dots: (available, the player's, the wolf's).
	static (int, int, int) Dots (string skill) {
		Transform[] dots = GameObject.Find("Skill " + skill + "/Dots").transform.Cast<Transform>().ToArray();
		return (dots.Count(d => d.Find("Available").gameObject.activeSelf), dots.Count(d => d.Find("UserValue").gameObject.activeSelf),
			dots.Count(d => d.Find("WolfValue").gameObject.activeSelf));
	}

	[Fact]
	public void PagesTurnBySwipeStoryProgressUnlocksWolvesPlayOnlyOnAnUnlockedOneTheBarsShowBothLevelsAndTheTutorialShowsOnce () {
		StartWithProgress(6, tutorialSeen: false);
		Click("Wolfout");
		Assert.True(Shown("Tutorial1") && !Shown("Tutorial2"));
		Click("Tutorial Next");
		Assert.True(Shown("Tutorial2") && !Shown("Tutorial1"));
		Click("Tutorial Close");
		Assert.False(Shown("Tutorial1") || Shown("Tutorial2"));

		Assert.Equal(("GREY", "BLACK", "LOCKED"), (Text("Wolf 0/Label - name"), Text("Wolf 2/Label - name"), Text("Wolf 3/Label - name")));
		Assert.True(Shown("Wolf 3/Lock") && !Shown("Wolf 2/Lock"));
		PageScrollManager pager = Object.FindObjectOfType<PageScrollManager>();
		UIButton play = GameObject.Find("Play").GetComponent<UIButton>();
		Assert.Equal((0, true, (6, 1, 0)), (pager.PageID, play.isEnabled, Dots("Moon_Path")));
		Commands.Run("swipe left");
		Assert.Equal((1, true, (6, 1, 1)), (pager.PageID, play.isEnabled, Dots("Moon_Path")));
		Commands.Run("swipe left");
		Assert.Equal((2, (6, 1, 0), (6, 1, 1)), (pager.PageID, Dots("Moon_Path"), Dots("Super_Sense")));
		Commands.Run("swipe left");
		Assert.Equal((3, false, (6, 1, 0)), (pager.PageID, play.isEnabled, Dots("Super_Sense")));
		Assert.False(UIClick.Send(play.gameObject));
		Commands.Run("swipe right");
		Assert.Equal((2, true), (pager.PageID, play.isEnabled));
		Assert.Equal((6, 3, 0), Dots("Life"));

		Click("Back");
		Click("Wolfout");
		Assert.False(Shown("Tutorial1"));

		// 7 to 9 story levels keep the three wolves that 6 gives.
		for (int levels = 7; levels <= 9; levels++) {
			PlayerPrefs.SetInt("Story_Levels_Complete", levels);
			Click("Back");
			Click("Wolfout");
			Assert.True(Shown("Wolf 3/Lock") && !Shown("Wolf 2/Lock"));
		}
		// Past the last level's 17, every wolf stays open.
		PlayerPrefs.SetInt("Story_Levels_Complete", 20);
		Click("Back");
		Click("Wolfout");
		Assert.False(Shown("Wolf 10/Lock"));
	}

	// Sent to wolf select from the main menu, in the menu scene: wolf select shows, and Back
	// leads home.
	[Fact]
	public void GoWolfSelectFromTheMainMenuShowsWolfSelect () {
		StartWithProgress();
		ZenraRaManager.Instance.GoWolfSelect();
		Engine.Run(1f);
		Assert.True(Shown("Menu - Wolf Select") && !Shown("Menu - MainMenu"));
		Assert.Equal("Menu - Wolf Select", ZenraRaManager.Instance.CurrentMenu.name);
		Click("Back");
		Assert.Equal("Menu - MainMenu", ZenraRaManager.Instance.CurrentMenu.name);
	}

	[Fact]
	public void BuyingAnAffordableSkillSpendsScentAndIsKeptOneTooDearOpensTheNoMoneyPopupAndOneAtItsLimitIsOff () {
		StartWithProgress(scent: 300);
		Click("Wolfout");
		Assert.Equal("300", Text("ScentValue"));
		Click("Upgrade Moon_Path");
		Assert.Equal("Upgrade: 100", Text("BuyPopup Moon_Path/Cost"));
		Click("Buy Moon_Path");
		Assert.False(Shown("BuyPopup Moon_Path"));
		Assert.Equal((200, 2, "200", (6, 2, 0)), (PlayerPrefs.GetInt("wolfpack_scent"), PlayerPrefs.GetInt("wolfpack_autopilot"), Text("ScentValue"), Dots("Moon_Path")));

		// Strength is at 3, whose upgrade costs 500.
		Click("Upgrade Life");
		Assert.False(Shown("BuyPopup Life"));
		Assert.Equal("YOU NEED 500 SCENT FOR THIS UPGRADE", Text("NoMoneyPopup/Sub2"));
		Click("Close NoMoney");
		Assert.False(Shown("NoMoneyPopup"));
		Assert.Equal((200, 3), (PlayerPrefs.GetInt("wolfpack_scent"), PlayerPrefs.GetInt("wolfpack_strength")));

		// The next start keeps the purchase; a skill at its limit (5) is not for sale at any price:
		// its button is off.
		PlayerPrefs.SetInt("wolfpack_shield", 5);
		PlayerPrefs.SetInt("wolfpack_scent", 5000);
		PlayerPrefs.Save();
		Engine.Reset();
		StartGame();
		Click("Wolfout");
		Assert.Equal(("5000", (6, 2, 0), (6, 5, 0)), (Text("ScentValue"), Dots("Moon_Path"), Dots("Shadow_Shield")));
		Assert.False(UIClick.Send(GameObject.Find("Upgrade Shadow_Shield")));
		Assert.True(GameObject.Find("Upgrade Moon_Path").GetComponent<UIButton>().isEnabled);
		Engine.Run(1f);
		Assert.False(Shown("NoMoneyPopup") || Shown("BuyPopup Shadow_Shield"));
		Assert.Equal((5000, 5), (PlayerPrefs.GetInt("wolfpack_scent"), PlayerPrefs.GetInt("wolfpack_shield")));
	}
}
