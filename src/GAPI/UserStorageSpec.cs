/*
 * Registers five user storage tests under the suite id UserStorage. Each test takes a
 * GAPITestRunner and reports PASSED or FAILED through TestComplete, usually from inside an
 * asynchronous completion or error handler rather than by returning. The two dictionaries are the
 * payloads that get written and then checked: tests 02 and 04 store them, and tests 03 and 05 read
 * the storage back and compare it against the same literal keys and values, so those two only pass
 * after the writes. Test 01 calls a set with no preceding get and expects an exception, whereas
 * test 02 always issues a get before its set.
 */
using System.Collections.Generic;
using UnityEngine;
using EvreNexUtils;
using GAPI;

namespace GAPI
{
    [GAPITestSpecAttribute(id="UserStorage", description="UserStorage Spec")]
    public class UserStorageSpec
    {
        /// <summary>
        /// Test 02 writes this under the "parent" name, and test 03 expects it back as key parent
        /// with value data, so changing it means changing that check.
        /// </summary>
        public Dictionary<string, object> parentTestData;
        /// <summary>
        /// Test 04 writes this with no storage name, and test 05 checks for key test with value
        /// data.
        /// </summary>
        public Dictionary<string, object> testData;

        public UserStorageSpec()
        {
            parentTestData = new Dictionary<string, object>() { {"parent", "data"} };
            testData = new Dictionary<string, object>() { {"test", "data"} };
        }

        /// <summary>
        /// This test passes only if SetUserStorage throws EvreNexException before any handler
        /// runs. Either handler running means the set went through, so both report failure.
        /// </summary>
        [GAPITestAttribute(id="01", description="Set parent user storage without first getting throws exception")]
        public void TestSetParentUserStorageException(GAPITestRunner testRunner)
        {
            // Only EvreNexException is caught here, so any other exception leaves the method
            // without a TestComplete call.
            try
            {
                GAPICompleteHandler completeHandler = () =>
                {
                    testRunner.TestComplete("UserStorage", "01", GAPITestStatus.FAILED);
                };

                GAPICompleteHandler errorCompleteHandler = () =>
                {
                    testRunner.TestComplete("UserStorage", "01", GAPITestStatus.FAILED);
                };

                EvreNex.userStorage.SetUserStorage(completeHandler, errorCompleteHandler, parentTestData, "parent");
            }
            catch (EvreNexException e)
            {
                Debug.Log("Caught EvreNexException with message: " + e.Message);
                // Reaching this catch is the only passing path for test 01.
                testRunner.TestComplete("UserStorage", "01", GAPITestStatus.PASSED);
            }
        }

        [GAPITestAttribute(id="02", description="Set parent user storage")]
        public void TestSetParentUserStorage(GAPITestRunner testRunner)
        {
            // Fires when the get succeeds; entry and from are ignored because only the following
            // set decides the result.
            GAPIUserStorageCompleteHandler completeHandler = (ICreateOrUpdate entry, string from) =>
            {
                GAPICompleteHandler innerCompleteHandler = () =>
                {
                    EvreNex.jsInterface.JSLog("Set parent user storage: success handler");
                    testRunner.TestComplete("UserStorage", "02", GAPITestStatus.PASSED);
                };

                GAPICompleteHandler innerErrorCompleteHandler = () =>
                {
                    EvreNex.jsInterface.JSLog("Set parent user storage: error handler");
                    testRunner.TestComplete("UserStorage", "02", GAPITestStatus.FAILED);
                };

                EvreNex.userStorage.SetUserStorage(innerCompleteHandler, innerErrorCompleteHandler, parentTestData, "parent");
            };

            // A failed get still leads to the same set, so test 02 reports on the set alone, not
            // on whether the get worked.
            GAPICompleteHandler errorCompleteHandler = () =>
            {
                GAPICompleteHandler innerCompleteHandler = () =>
                {
                    EvreNex.jsInterface.JSLog("Set parent user storage: success handler");
                    testRunner.TestComplete("UserStorage", "02", GAPITestStatus.PASSED);
                };

                GAPICompleteHandler innerErrorCompleteHandler = () =>
                {
                    EvreNex.jsInterface.JSLog("Set parent user storage: error handler");
                    testRunner.TestComplete("UserStorage", "02", GAPITestStatus.FAILED);
                };

                EvreNex.userStorage.SetUserStorage(innerCompleteHandler, innerErrorCompleteHandler, parentTestData, "parent");
            };

            // The get starts the chain, and the set happens only inside one of its handlers.
            EvreNex.userStorage.GetUserStorage(completeHandler, errorCompleteHandler, "parent");
        }

        [GAPITestAttribute(id="03", description="Get parent user storage")]
        public void TestGetParentUserStorage(GAPITestRunner testRunner)
        {
            GAPIUserStorageCompleteHandler completeHandler = (ICreateOrUpdate entry, string from) =>
            {
                Dictionary<string, object> resultData = entry.GetData();

                // A null data dictionary or a null from value is reported as a failure without
                // inspecting keys.
                if (resultData != null && from != null)
                {
                    // Passes only when the stored parent entry reads back as data and the response
                    // names the parent storage.
                    if (resultData.ContainsKey("parent") && (string)resultData["parent"] == "data" && from == "parent")
                    {
                        testRunner.TestComplete("UserStorage", "03", GAPITestStatus.PASSED);
                    }
                    else
                    {
                        testRunner.TestComplete("UserStorage", "03", GAPITestStatus.FAILED);
                    }
                }
                else
                {
                    testRunner.TestComplete("UserStorage", "03", GAPITestStatus.FAILED);
                }
            };

            GAPICompleteHandler errorCompleteHandler = () =>
            {
                testRunner.TestComplete("UserStorage", "03", GAPITestStatus.FAILED);
            };

            EvreNex.userStorage.GetUserStorage(completeHandler, errorCompleteHandler, "parent");
        }

        [GAPITestAttribute(id="04", description="Set non-parent user storage")]
        public void TestSetNonParentUserStorage(GAPITestRunner testRunner)
        {
            GAPICompleteHandler completeHandler = () =>
            {
                testRunner.TestComplete("UserStorage", "04", GAPITestStatus.PASSED);
            };

            GAPICompleteHandler errorCompleteHandler = () =>
            {
                testRunner.TestComplete("UserStorage", "04", GAPITestStatus.FAILED);
            };

            // No storage name is passed, which test 05 relies on when it expects from to be an
            // empty string.
            EvreNex.userStorage.SetUserStorage(completeHandler, errorCompleteHandler, testData);
        }

        [GAPITestAttribute(id="05", description="Get non-parent user storage")]
        public void TestGetNonParentUserStorage(GAPITestRunner testRunner)
        {
            GAPIUserStorageCompleteHandler completeHandler = (ICreateOrUpdate entry, string from) =>
            {
                Dictionary<string, object> resultData = entry.GetData();

                if (resultData != null && from != null)
                {
                    // Unlike test 03, from must equal string.Empty here; null was already rejected
                    // above.
                    if (resultData.ContainsKey("test") && (string)resultData["test"] == "data" && from == string.Empty)
                    {
                        testRunner.TestComplete("UserStorage", "05", GAPITestStatus.PASSED);
                    }
                    else
                    {
                        testRunner.TestComplete("UserStorage", "05", GAPITestStatus.FAILED);
                    }
                }
                else
                {
                    testRunner.TestComplete("UserStorage", "05", GAPITestStatus.FAILED);
                }
            };

            GAPICompleteHandler errorCompleteHandler = () =>
            {
                testRunner.TestComplete("UserStorage", "05", GAPITestStatus.FAILED);
            };

            // Reads without a storage name, matching the write in test 04.
            EvreNex.userStorage.GetUserStorage(completeHandler, errorCompleteHandler);
        }
    }
}
