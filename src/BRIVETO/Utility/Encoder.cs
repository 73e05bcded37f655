/*
 * Packs a string with a dictionary coder. Write gives each new pair of a known run plus the next
 * character a code from 256 upward, stored as a single char. It then reverses the codes and shifts
 * each one by codes.Count % 5 + 1. Read undoes the shift and the order and rebuilds the same
 * dictionary while decoding.
 */
using System.Collections.Generic;

namespace BRIVETO.Utility {
    public static class Encoder {
        public static string Write(string s) {
            // Build the dictionary.
            var dictionary = new Dictionary<string, string>();

            // Add some padding
            char[] dataArr = (s + "     ").ToCharArray();
            var codes = new List<string>();

            // Initialize a string with the first character
            string charStr = dataArr[0].ToString();
            string newStr = string.Empty;

            int counter = 256;
            // Example: "ab" is padded to "ab" plus five spaces and yields the codes a, b, space,
            // then the code for two spaces twice. Five codes make the shift 5 % 5 + 1 = 1.
            for (int i = 1; i < dataArr.Length; i++) {
                newStr = dataArr[i].ToString();

                // code if we don't already have this string
                if (dictionary.ContainsKey(charStr + newStr))
                    charStr += newStr;
                else {
                    // A single character is emitted as itself; a longer run is emitted as its
                    // dictionary code.
                    codes.Add((charStr.Length > 1 ? dictionary[charStr] : charStr[0].ToString()));

                    //CODING
                    dictionary[charStr + newStr] = ((char)counter).ToString();
                    counter++;

                    charStr = newStr;
                }
            }

            //Add last string on data.
            codes.Add((charStr.Length > 1 ? dictionary[charStr] : charStr[0].ToString()));

            var outputArr = new string[codes.Count];
            // Read recomputes this shift from the encoded length, which equals codes.Count.
            int dif = codes.Count%5 + 1;
            for (int i = 0; i < codes.Count; i++)
                outputArr[codes.Count - i - 1] = ((char)(codes[i][0] + dif)).ToString();

            return string.Join(string.Empty, outputArr);
        }

        public static string Read(string s) {
            // Build the dictionary.
            var dictionary = new Dictionary<string, string>();

            int dif;
            string currChar;

            // Add some padding
            char[] dataArr = ("     " + s).ToCharArray();
            // The five padding characters add 5 to the length, leaving length % 5 unchanged, so
            // this matches Write's shift.
            dif = dataArr.Length % 5 + 1;
            currChar = ((char)(dataArr[dataArr.Length - 1] - dif)).ToString();

            string oldString = currChar;
            // tracking codings
            var codings = new List<string>();
            codings.Add(currChar);

            string decoded = string.Empty;
            int counter = 256;
            // Walks backward from the second-to-last character because Write reversed the codes.
            // The loop stops above index 5, so the first character of s, which is the last code
            // Write emitted, is not decoded.
            for (int i = dataArr.Length - 2; i > 5; i--) {
                char temp = (char)(dataArr[i] - dif);

                // Values below 256 are plain characters. An unknown code is the one being defined
                // in this step: the previous string plus that string's first character.
                if (temp < 256) {
                    decoded = temp.ToString();
                } else {
                    decoded = dictionary.ContainsKey(temp.ToString())
                        ? dictionary[temp.ToString()]
                        : (oldString + currChar);
                }
                codings.Add(decoded);

                currChar = (decoded)[0].ToString();
                // Adds entries in the same order and numbering as Write.
                dictionary[((char)counter).ToString()] = oldString + currChar;
                counter++;

                oldString = decoded;
            }

            var strArr = new string[codings.Count];
            for (int i = 0; i < codings.Count; i++) {
                strArr[i] = codings[i];
            }
            return string.Join(string.Empty, strArr);
        }
    }
}
