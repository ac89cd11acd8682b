/*
 * Shared UI constants: window positions, NGUI colour tags and quality colours. The map of
 * function-open levels is loaded lazily from config.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    public static class Constants
    {
        public static readonly Vector3 DEFAULT_PAGE_OFFSET = new Vector3(0, 0, 0);
        /// <summary>
        /// These centres differ only in z, running from -600 to -1000 by kind of window.
        /// </summary>
        public static readonly Vector3 CONFIRM_WINDOW_CENTER = new Vector3(0, 0, -600);
        public static readonly Vector3 REWARD_WINDOW_CENTER = new Vector3(0, 0, -700);
        public static readonly Vector3 MESSAGE_BOX_VECTOR3 = new Vector3(0, 0, -900);
        public static readonly Vector3 SYSTEM_CONFIRM_WINDOW_CENTER = new Vector3(0, 0, -1000);

        /// <summary>
        /// NGUI colour markup: a label shows the text after such a tag in that colour.
        /// </summary>
        public const string ColorDefault = "[ffd700]";
        public const string ColorWarning = "[ff0000]";

        /// <summary>
        /// Qualities 0 to 5 only; 0 and 1 share white, and other keys are absent.
        /// </summary>
        public static readonly Dictionary<int, string> QualityColorDict = new Dictionary<int, string>
        {
            {0, "[ffffff]"},
            {1, "[ffffff]"},
            {2, "[00ff00]"},
            {3, "[0096ff]"},
            {4, "[c800ff]"},
            {5, "[ff9600]"}
        };

        private static Dictionary<int, string> _functionOpenLevelDict;

        // Level -> name of the function it opens, from config main/functionOpenLevel.
        public static Dictionary<int, string> FunctionOpenLevelDict
        {
            get
            {
                // Built on first read and kept; a missing config yields an empty map that is also
                // kept, so the config is not read again.
                if (_functionOpenLevelDict == null)
                {
                    _functionOpenLevelDict = new Dictionary<int, string>();
                    var config = ConfigUtil.GetConfig<IDictionary>("main/functionOpenLevel");
                    if (config != null)
                        foreach (DictionaryEntry entry in config)
                            _functionOpenLevelDict[int.Parse((string)entry.Key)] = (string)entry.Value;
                }
                return _functionOpenLevelDict;
            }
        }
    }
}
