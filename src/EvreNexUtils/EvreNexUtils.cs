namespace EvreNexUtils {
	// GAPI/UserStorageSpec.cs names this namespace in a using line; nothing of it is called.
	internal static class Namespace {}
}
