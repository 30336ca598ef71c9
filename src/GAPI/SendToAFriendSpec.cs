/*
 * Tests EvreNex.sendToAFriend.Send, which takes a success delegate and an error delegate ahead of
 * the message arguments, and reports results under spec id "STAF". Each test sets its expected
 * outcome by choosing which delegate reports PASSED. Tests 01 and 02 expect the success path, and
 * test 03 expects the error path. Tests 04 and 05 make both delegates report FAILED, so only an
 * EvreNexException thrown by Send itself can pass them.
 */
using UnityEngine;

namespace GAPI
{
	[GAPITestSpec (id = "STAF", description = "Send To A Friend Spec")]
	public class SendToAFriendSpec
	{	
		
		[GAPITest (id = "01", description = "Send to a friend with minimum variables")]
		public void TestSendMinimumVars (GAPITestRunner testRunner) {
			GAPICompleteHandler complete = delegate {
				testRunner.TestComplete("STAF", "01", GAPITestStatus.PASSED);
			};
			
			GAPICompleteHandler error = delegate {
				testRunner.TestComplete("STAF", "01", GAPITestStatus.FAILED);
			};
		
			// The fourth and fifth arguments are the sender and recipient emails, which tests 04
			// and 05 each empty in turn; the final array is empty here.
			EvreNex.sendToAFriend.Send(
					complete,
					error,
					"mi_high_default",
					"sender@mail.example",
					"recipient@mail.example",
					"Ben",
					"Bill",
					new string[]{});
		}
		
		
		[GAPITest (id = "02", description = "Send to a friend with all variables")]
		public void TestSendAllVars (GAPITestRunner testRunner) {
			GAPICompleteHandler complete = delegate {
				testRunner.TestComplete("STAF", "02", GAPITestStatus.PASSED);
			};
			
			GAPICompleteHandler error = delegate {
				testRunner.TestComplete("STAF", "02", GAPITestStatus.FAILED);
			};
		
			// Same call as test 01 except that the final array carries three values instead of
			// none.
			EvreNex.sendToAFriend.Send(
					complete,
					error,
					"mi_high_default",
					"sender@mail.example",
					"recipient@mail.example",
					"Ben",
					"Bill",
					new string[]{ "var1", "var2", "var3" });
		}
		
		
		[GAPITest (id = "03", description = "Call error handler when send fails server-side")]
		public void TestErrorHandler (GAPITestRunner testRunner) {
			GAPICompleteHandler complete = delegate {
				testRunner.TestComplete("STAF", "03", GAPITestStatus.FAILED);
			};
			
			GAPICompleteHandler error = delegate {
				testRunner.TestComplete("STAF", "03", GAPITestStatus.PASSED);
			};
		
			// The recipient "invalidEmail" is expected to make the send fail, so only the error
			// delegate reports PASSED and a success reports FAILED.
			EvreNex.sendToAFriend.Send(
					complete,
					error,
					"mi_high_default",
					"sender@mail.example",
					"invalidEmail",
					"Ben",
					"Bill",
					new string[]{});
		}

		[GAPITest (id = "04", description = "Throw GAPIException when sending without a recipient email")]
		public void TestNoRecipientException (GAPITestRunner testRunner) {
			GAPICompleteHandler complete = delegate {
				testRunner.TestComplete("STAF", "04", GAPITestStatus.FAILED);
			};
			
			GAPICompleteHandler error = delegate {
				testRunner.TestComplete("STAF", "04", GAPITestStatus.FAILED);
			};
			
			// An empty recipient must make Send throw before it returns; if Send returns normally
			// and neither delegate runs, this test reports nothing.
			try {
				EvreNex.sendToAFriend.Send(
					complete,
					error,
					"mi_high_default",
					"sender@mail.example",
					string.Empty,
					"Ben",
					"Bill",
					new string[]{});
			} catch (EvreNexException e) {
				Debug.Log ("EvreNexException: " + e.Message);
				testRunner.TestComplete("STAF", "04", GAPITestStatus.PASSED);
			}
		}

		/// <summary>
		/// An empty sender must throw EvreNexException before any request is sent.
		/// </summary>
		[GAPITest (id = "05", description = "Throw GAPIException when sending without a sender email")]
		public void TestNoSenderException (GAPITestRunner testRunner) {
			GAPICompleteHandler complete = delegate {
				testRunner.TestComplete("STAF", "05", GAPITestStatus.FAILED);
			};
			
			GAPICompleteHandler error = delegate {
				testRunner.TestComplete("STAF", "05", GAPITestStatus.FAILED);
			};
			
			try {
				EvreNex.sendToAFriend.Send(
					complete,
					error,
					"mi_high_default",
					string.Empty,
					"recipient@mail.example",
					"Ben",
					"Bill",
					new string[]{});
			} catch (EvreNexException e) {
				Debug.Log ("EvreNexException: " + e.Message);
				testRunner.TestComplete("STAF", "05", GAPITestStatus.PASSED);
			}
		}
		
	}
	
}
