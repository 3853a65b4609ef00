// Stand-in for PlayFab's small unit-test framework (PlayFab.UUnit): a suite finds the test cases (subclasses of a
// given type with parameterless methods marked [UUnitTest] or named Test…), runs one test a call and sums up.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PlayFab.UUnit {
    [AttributeUsage(AttributeTargets.Method)]
    public class UUnitTestAttribute : Attribute {
    }

    public class UUnitTestCase {
        public virtual void SetUp() {
        }

        public virtual void TearDown() {
        }
    }

    public class UUnitTestResult {
        public int testsRun;
        public int testsFailed;
        public readonly List<string> failures = new List<string>();

        public string Summary() {
            string summary = testsRun + " tests run, " + (testsRun - testsFailed) + " passed, " + testsFailed + " failed";
            foreach (string failure in failures) summary += "\n" + failure;
            return summary;
        }
    }

    public class UUnitTestSuite {
        readonly List<KeyValuePair<Type, MethodInfo>> tests = new List<KeyValuePair<Type, MethodInfo>>();
        readonly UUnitTestResult result = new UUnitTestResult();
        int next;

        public void FindAndAddAllTestCases(Type parent, string filter = null) {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                Type[] types;
                try {
                    types = assembly.GetTypes();
                } catch (ReflectionTypeLoadException e) {
                    types = e.Types;
                }
                foreach (Type type in types) {
                    if (type == null || type.IsAbstract || type == parent || !parent.IsAssignableFrom(type)) continue;
                    if (type.GetConstructor(Type.EmptyTypes) == null) continue;
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                        if (method.GetParameters().Length != 0) continue;
                        bool marked = method.GetCustomAttributes(typeof(UUnitTestAttribute), true).Length > 0;
                        if (!marked && !(method.IsPublic && method.Name.StartsWith("Test", StringComparison.Ordinal))) continue;
                        if (filter != null && method.Name.IndexOf(filter, StringComparison.Ordinal) < 0 && type.Name.IndexOf(filter, StringComparison.Ordinal) < 0) continue;
                        tests.Add(new KeyValuePair<Type, MethodInfo>(type, method));
                    }
                }
            }
        }

        // Runs the next test; true once every test has run.
        public bool RunOneTest() {
            if (next >= tests.Count) return true;
            KeyValuePair<Type, MethodInfo> test = tests[next++];
            result.testsRun++;
            UUnitTestCase instance = null;
            try {
                instance = Activator.CreateInstance(test.Key) as UUnitTestCase;
                if (instance != null) instance.SetUp();
                test.Value.Invoke(instance, null);
            } catch (Exception e) {
                Exception cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                result.testsFailed++;
                result.failures.Add(test.Key.Name + "." + test.Value.Name + ": " + cause.Message);
            } finally {
                try {
                    if (instance != null) instance.TearDown();
                } catch (Exception) {
                }
            }
            return next >= tests.Count;
        }

        public UUnitTestResult GetResults() {
            return result;
        }
    }
}
