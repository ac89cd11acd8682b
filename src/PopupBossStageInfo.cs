/*
 * After the base stage-info setup, shows the stage's first two reward items in two slots, so the
 * stage needs at least two reward items.
 */
using Common;
using UnityEngine;

public class PopupBossStageInfo : PopupNormalStageInfo
{
    public RewardItemController Reward1;

    public RewardItemController Reward2;

    protected override void Start()
    {
        base.Start();

        Reward1.RewardItem = CorrStage.RewardItems[0];
        Reward2.RewardItem = CorrStage.RewardItems[1];

    }
}
