using System;

/// <summary>
/// Marks a class whose [GAPITest] methods GAPITestRunner runs.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class GAPITestSpecAttribute : Attribute {
	public string id;
	public string description;
}

/// <summary>
/// Marks a test method of a spec. It takes the GAPITestRunner and reports through TestComplete.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class GAPITestAttribute : Attribute {
	public string id;
	public string description;
}
