/*
 * Defines the single exception type the SDK throws for rejected input, along with the message
 * texts it uses.
 */
using System;

namespace GAPI
{
	public class EvreNexException : Exception
	{
		/// <summary>
		/// HighscoresEntry.Validate and HighscoresEntryList.Validate throw with string literals
		/// whose text equals HIGH_SCORE_INVALID, GROUPING_SCORE_INVALID and HIGHSCORE_LIST_INVALID,
		/// so a caller can compare the exception's Message with these constants. The comparison is
		/// case-sensitive, and several texts here start in lower case.
		/// </summary>
		public const string HIGH_SCORE_INVALID               = "Highscore value invalid";
		public const string GROUPING_SCORE_INVALID           = "Grouping value invalid";
		public const string TEAM_SCORES_INVALID              = "Team scores value invalid";
		public const string TEAM_GROUPINGS_INVALID           = "Team groupings value invalid";
		public const string TEAM_NAME_INVALID				 = "Team name value invalid";
		public const string PAGE_NUMBER_INVALID              = "Page number invalid";
		public const string HIGHSCORE_LIST_INVALID           = "highscore list value invalid";
		public const string ACHIEVEMENT_NAME_INVALID         = "achievement name value invalid";
		public const string ACHIEVEMENT_PROGRESS_INVALID     = "achievement progress value invalid";
		public const string ACHIEVEMENT_SERVICE_INVALID      = "achievement service name value invalid";
		public const string ACHIEVEMENT_SECRET_INVALID       = "achievement service secret value invalid";
		public const string USERSTORAGE_DATA_INVALID         = "user storage data value invalid";
		public const string RESOURCE_DATA_INVALID            = "resource data value invalid";
		public const string RESOURCE_ID_OR_NAME_NOT_SET		 = "resource id or name not set";
		public const string STAF_FROM_EMAIL_INVALID			 = "staf from email invalid";
		public const string STAF_TO_EMAIL_INVALID			 = "staf to email invalid";
		public const string USER_AUTHENTICATION_ERROR		 = "error authenticating user";
		
		/// <summary>
		/// Both constructors only pass through to Exception, so the message is the sole detail
		/// carried.
		/// </summary>
		public EvreNexException() : base()
		{
		}
		public EvreNexException(string message) : base(message)
		{
		}
	}
}
