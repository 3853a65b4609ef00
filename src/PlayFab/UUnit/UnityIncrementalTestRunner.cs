using UnityEngine;

namespace PlayFab.UUnit
{
    /// <summary>
    /// Runs the suite one test per frame so a long suite never holds up a single frame, then logs
    /// the summary and removes itself.
    /// </summary>
    public class UnityIncrementalTestRunner : MonoBehaviour {
        private UUnitTestSuite suite = new UUnitTestSuite();

        // Use this for initialization
        public void Start(){ suite.FindAndAddAllTestCases(typeof(UUnitTestCase)); }

        // Update is called once per frame
        public void Update(){
            // RunOneTest returns true only once every test has run; until then this branch is
            // skipped.
            if (suite.RunOneTest()) //Every frame one more test gets run
            {
                UUnitTestResult result = suite.GetResults();
                Debug.Log(result.Summary());
                // Destroying the runner stops Update, so the summary is logged only once.
                Destroy(gameObject); // Clean up the runner once all tests are done
            }
        }
    }
}
