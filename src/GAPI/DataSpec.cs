/*
 * Tests EvreNex.dataModule by writing a dictionary and then reading it back, once for public data
 * under "settings" and once for private data under "config". Each read starts only from the
 * write's success handler, so the get follows a completed set. Either error handler fails the
 * test.
 */
using System.Collections.Generic;
using MiniJSON;

namespace GAPI
{
	[GAPITestSpec(id="DataSpec", description="Data Spec")]
	public class DataSpec
	{
		/// <summary>
		/// Built once in the constructor and sent unchanged, so every run writes the same values.
		/// </summary>
		private Dictionary<string,object> publicTestData;
		private Dictionary<string,object> privateTestData;
		
		public DataSpec()
		{
			// Data in JSON: {"public":"pub_data", "foo":"bar"}
			publicTestData = new Dictionary<string, object> {
				{"public", "pub_data"},
				{"foo", "bar"}
			};

			// Data in JSON: {"private":"priv_data", "foo":"bar"}
			privateTestData = new Dictionary<string, object> {
				{"private", "priv_data"},
				{"foo", "bar"}
			};
		}

		[GAPITest(id="01", description="Should set and get public data")]
		public void TestSetGetPublic( GAPITestRunner testRunner )
		{

			GAPICompleteHandler setSuccessHandler = delegate()
			{
				GAPIDataCompleteHandler getSuccessHandler = delegate( Dictionary<string,object> data )
				{
					// Only the "public" key is checked, and the "foo" entry written alongside it
					// is ignored, unlike in test 02. The string cast throws if the value comes
					// back as another type.
					if( data.ContainsKey( "public" ) && (string)data["public"] == "pub_data" )
					{
						testRunner.TestComplete("DataSpec", "01", GAPITestStatus.PASSED);
					} else
					{
						testRunner.TestComplete("DataSpec", "01", GAPITestStatus.FAILED);
					}
				};
				
				GAPICompleteHandler getErrorHandler = delegate()
				{
					testRunner.TestComplete("DataSpec", "01", GAPITestStatus.FAILED);
				};
				
				EvreNex.dataModule.GetData( getSuccessHandler, getErrorHandler, "public", "settings" );
			};
			GAPICompleteHandler setErrorHandler = delegate()
			{
				testRunner.TestComplete("DataSpec", "01", GAPITestStatus.FAILED);
			};

			EvreNex.dataModule.SetData( setSuccessHandler, setErrorHandler, "public", "settings", publicTestData );
		}
		
		[GAPITest(id="02", description="Should set and get private data")]
		public void TestSetGetPrivate( GAPITestRunner testRunner )
		{
			GAPICompleteHandler setSuccessHandler = delegate()
			{
				GAPIDataCompleteHandler getSuccessHandler = delegate( Dictionary<string,object> data )
				{
					// Both keys written from privateTestData must round-trip for the test to pass.
					if( data.ContainsKey( "private" ) && (string)data["private"] == "priv_data" && data.ContainsKey( "foo" ) && (string)data["foo"] == "bar" )
					{
						testRunner.TestComplete("DataSpec", "02", GAPITestStatus.PASSED);
					} else
					{
						testRunner.TestComplete("DataSpec", "02", GAPITestStatus.FAILED);
					}
				};
				
				GAPICompleteHandler getErrorHandler = delegate()
				{
					testRunner.TestComplete("DataSpec", "02", GAPITestStatus.FAILED);
				};
				
				EvreNex.dataModule.GetData( getSuccessHandler, getErrorHandler, "private", "config" );
			};
			GAPICompleteHandler setErrorHandler = delegate()
			{
				testRunner.TestComplete("DataSpec", "02", GAPITestStatus.FAILED);
			};
			
			// The scope and key here must match the GetData call inside setSuccessHandler.
			EvreNex.dataModule.SetData( setSuccessHandler, setErrorHandler, "private", "config", privateTestData );
		}
		
	}
}
