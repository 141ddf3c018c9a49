/*
 * Argument checks that report failures only through Debug.Assert. In a build without the DEBUG
 * symbol the asserts do nothing. In a debug build a failed check shows the assert, and once it is
 * dismissed execution continues rather than throwing. The string and collection checks run the
 * null check before reading Length or Count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace uDPI.Util
{
    public static class Guard
    {
        public static void ArgumentNotNull(object argumentValue, string argumentName)
        {
            if (argumentValue == null)
            {
                Debug.Assert(false, "Argument is null", argumentName);
            }
        }

        public static void ArgumentNotNullOrEmptyString(String argumentValue, String argumentName)
        {
            ArgumentNotNull(argumentValue, argumentName);

            if (argumentValue.Length == 0)
            {
                Debug.Assert(false, "Argument is null or Argument value is empty", argumentName);
            }
        }

        public static void StringNotNullOrEmpty(string argumentValue, string argumentName)
        {
            ArgumentNotNull(argumentValue, argumentName);
            if (argumentValue.Length == 0)
            {
                Debug.Assert(false, "Argument string value is empty", argumentName);
            }
        }

        public static void CollectionNotNullOrEmpty(ICollection argumentValue, string argumentName)
        {
            ArgumentNotNull(argumentValue, argumentName);
            if (argumentValue.Count == 0)
            {
                Debug.Assert(false, "Argument (Collection) count is '0' or Empty", argumentName);
            }
        }

        /// <summary>
        /// argumentValue.Contains runs in every build. The message, including
        /// expectedKey.ToString(), is built only when the key is missing and Debug calls are
        /// compiled in.
        /// </summary>
        public static void ExpectedKeyPresentInDictionary(IDictionary argumentValue, string argumentName, object expectedKey)
        {
            if (!argumentValue.Contains(expectedKey))
            {
                Debug.Assert(false, "The key " + expectedKey.ToString() + "Is not present in " + argumentName + " dictionary");
            }
        }

        /// <summary>
        /// Asserts once per missing key, so three absent keys give three separate asserts.
        /// </summary>
        public static void ExpectedKeysPresentInDictionary(IDictionary argumentValue, string argumentName, object[] expectedKeys)
        {
            foreach (object expectedKey in expectedKeys)
            {
                ExpectedKeyPresentInDictionary(argumentValue, argumentName, expectedKey);
            }
        }
    }
}
