/*
 * The word list is read on first use and kept, trimmed, without blank lines, and longest first.
 * Filter then masks each case-insensitive occurrence of each word in turn, keeping the text's
 * length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Common.FilterWord
{
    // Masks the words of the list Config/badwords (one word a line) in a text.
    public static class BadWordFilter
    {
        private static List<string> _words;

        private static List<string> Words
        {
            get
            {
                if (_words == null)
                {
                    var asset = Resources.Load("Config/badwords") as TextAsset;
                    // With no asset the list is empty, so Filter returns text unchanged; Trim also
                    // drops a trailing \r.
                    _words = asset == null
                        ? new List<string>()
                        : asset.text.Split('\n').Select(w => w.Trim()).Where(w => w.Length > 0)
                              .OrderByDescending(w => w.Length).ToList();
                }
                return _words;
            }
        }

        public static string Filter(string text, char mask)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            foreach (var word in Words)
            {
                var index = text.IndexOf(word, StringComparison.OrdinalIgnoreCase);
                while (index >= 0)
                {
                    // The mask keeps the length, so the indexes stay valid; the search resumes
                    // just after the masked span.
                    text = text.Substring(0, index) + new string(mask, word.Length) + text.Substring(index + word.Length);
                    index = text.IndexOf(word, index + word.Length, StringComparison.OrdinalIgnoreCase);
                }
            }
            return text;
        }
    }
}
