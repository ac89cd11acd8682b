/*
 * Helpers shared by the scripts. They reparent objects while keeping their layout, load and unload
 * objects from Resources or asset bundles, and map hero experience and levels through the
 * heroLvlExpMap config. They also fetch images from the server into textures and convert times and
 * strings.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Common
{
    public static class GlobalUtils
    {
        public delegate void OnGameObjectLoadComplete(Object o);

        // The start makes the UI root with this path; pop-ups hang under its stretch anchor.
        public static GameObject GetStretchGameObject()
        {
            return GameObject.Find("UIRoot/Camera/Anchor_Stretch");
        }

        // The child keeps its local position and scale under the new parent; resetPosition centres it.
        public static void AddGameObjectChild(GameObject child, GameObject parent, bool resetPosition)
        {
            // Setting transform.parent keeps the world transform and so changes local values; the
            // saved position and scale are put back after it.
            var t = child.transform;
            var position = t.localPosition;
            var scale = t.localScale;
            t.parent = parent.transform;
            t.localPosition = resetPosition ? Vector3.zero : position;
            t.localScale = scale;
        }

        /// <summary>
        /// Adds the offsets per axis: (1,2,3) with (0,0,-600) gives (1,2,-597).
        /// </summary>
        public static Vector3 TranformOffset(this Vector3 position, float x, float y, float z)
        {
            return new Vector3(position.x + x, position.y + y, position.z + z);
        }

        // fromBundle: the path names an asset bundle loaded through ResourceLoader, else a Resources path.
        public static void LoadGameObject(string path, OnGameObjectLoadComplete callback, bool fromBundle)
        {
            if (fromBundle)
                ResourceLoader.LoadAsync(path, o => callback(o));
            else
                callback(Resources.Load(path));
        }

        public static void UnloadGameObject(string path, bool fromBundle)
        {
            if (fromBundle)
                ResourceLoader.Unload(path);
            else
                Resources.UnloadUnusedAssets();
        }

        // heroLvlExpMap: level -> total experience at which that level starts.
        public static int GetHeroExpByLevel(int level)
        {
            // A level missing from the map gives 0.
            return ConfigUtil.GetConfig<int>("main/heroLvlExpMap/" + level);
        }

        /// <summary>
        /// Returns the highest level whose threshold exp reaches, in any map order: with {1:0,
        /// 2:100, 3:300}, exp 150 gives 2. With no map it gives 1.
        /// </summary>
        public static int GetHeroLevelByExp(int exp)
        {
            var level = 1;
            var map = ConfigUtil.GetConfig<IDictionary>("main/heroLvlExpMap");
            if (map == null)
                return level;
            foreach (DictionaryEntry entry in map)
            {
                var lv = int.Parse((string)entry.Key);
                if (lv > level && exp >= Convert.ToInt32(entry.Value))
                    level = lv;
            }
            return level;
        }

        public static string GetBorderSpriteName(int quality)
        {
            // Quality 3 gives "Border_Item_3".
            return "Border_Item_" + quality;
        }

        /// <summary>
        /// Run as a coroutine. The texture is checked only after the download, since it may be
        /// destroyed meanwhile; on error it is left as it was.
        /// </summary>
        public static IEnumerator FillUrlImg(UITexture texture, string name)
        {
            var www = new WWW(GlobalData.ServerUrl + "/images/" + name);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                GameLog.LogError("Image load failed: " + name + " " + www.error);
                yield break;
            }
            if (texture != null)
                texture.mainTexture = www.texture;
        }

        // The stand-in server keeps the client's clock, so local time is server time.
        public static DateTime GetServerDateTime()
        {
            return DateTime.Now;
        }

        public static DateTime ConvertServerTimestamp2DateTime(long seconds)
        {
            // Seconds since the Unix epoch, shown in local time: 0 is midnight 1 January 1970 UTC
            // in the local zone.
            return DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime;
        }

        public static string GetFirstString(string text, int length)
        {
            // Null, empty or short text comes back as is; ("abcdef", 3) gives "abc".
            if (string.IsNullOrEmpty(text) || text.Length <= length)
                return text;
            return text.Substring(0, length);
        }
    }
}
