/*
 * Fills a hero's result panel after experience is gained, and also updates the passed hero object
 * by adding the gain to its experience and recomputing its level. Heroes above level 99 show zero
 * gain with both the progress and level-up widgets hidden. Otherwise the panel shows a level-up
 * marker if the level rose, or a slider showing progress within the current level. The border and
 * icon are set in every case.
 */
using UnityEngine;
using Common;

public class HeroCompPanel : MonoBehaviour {
    public UILabel HeroName;
    public UILabel HeroExp;
    public UILabel PreLv;
    public UILabel CurrLv;
    public UISprite ImgBorder;
    public GameObject LevelProgress;
    public GameObject LevelUp;
    public UISlider LevelSlider;
    public AssetBundleTexture HeroIcon;

    public void Init(DataObj.HeroObj heroObj, int gainExp) {
        HeroName.text = heroObj.HeroName;
        if (heroObj.Level > 99) {
            HeroExp.text = "0";

            LevelProgress.SetActive(false);
            LevelUp.SetActive(false);
        }
        else {
            HeroExp.text = System.Convert.ToString(gainExp);
            int preLevel = heroObj.Level;
            PreLv.text = string.Format("Lv {0}", preLevel);

            // Changes the caller's hero in place, so calling Init twice on the same hero adds the
            // gain twice.
            int newTotalExp = heroObj.Exp += gainExp;
            int newLevel = heroObj.Level = GlobalUtils.GetHeroLevelByExp(heroObj.Exp);

            if (newLevel > preLevel) {
                CurrLv.text = string.Format("Lv {0}", newLevel);

                LevelProgress.SetActive(false);
                LevelUp.SetActive(true);
            }
            else {
                int prevLvexp = GlobalUtils.GetHeroExpByLevel(newLevel);
                // The increment only feeds the next threshold lookup; newLevel is not used
                // afterward.
                int nextLvexp = GlobalUtils.GetHeroExpByLevel(++newLevel);

                // Example: with thresholds 100 and 200 and a new total of 150, the slider gets 50
                // / 100 = 0.5.
                LevelSlider.sliderValue = (float)(newTotalExp - prevLvexp) / (float)(nextLvexp - prevLvexp);

                LevelProgress.SetActive(true);
                LevelUp.SetActive(false);
            }
        }
        ImgBorder.spriteName = "Border_Hero_" + heroObj.Quality;
        HeroIcon.AssetBundleName = heroObj.AbHeroIcon;
        HeroIcon.AssetName = heroObj.AssetHeroIcon;
        HeroIcon.ShowImg();
    }
}
