/*
 * Fills the level-up screen from the saved level's config. It fills up to three reward slots,
 * picks an animation state by reward count for WalkedIn to play, and shows progress toward a gem
 * checkpoint. checkGemLv persists between Setup calls, so the checkpoint labels are rebuilt only
 * after the level passes it; otherwise the existing gem slots are just refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelUpView : View
{
  [SerializeField] private Animator animCtr;
  [SerializeField] Text LBL_LEVEL;
  [SerializeField] Text LEVEL_POINT_START;
  [SerializeField] LevelSlotGem[] LEVEL_POINT;
  [SerializeField] Image LEVEL_FILL;
  [SerializeField] private LevelUpReward[] rewardList;
  [SerializeField] UnityEngine.U2D.SpriteAtlas REWARD_PACK;
  private int animHash;
  private int checkGemLv;

  public override void Setup(ViewParams viewParams)
  {
     int level = DataManager.I.saveData.level;
     LevelData levelData = ConfigManager.fruitFieldConfig.GetLevelData(level);
     LBL_LEVEL.text = level.ToString();
     // Caps at three: with 5 rewards only slots 0 to 2 are filled, and the count also picks the
     // animation state below.
     int rewardCount = levelData.reward.Length > 3 ? 3 : levelData.reward.Length;
     for(int i=0; i<rewardCount;i++)
     {
         rewardList[i].SetupData(levelData.reward[i],REWARD_PACK.GetSprite(levelData.reward[i].icon));
     }
     if(rewardCount == 3)
     {
        animHash = Animator.StringToHash("level_up_3items");
     }
     else if(rewardCount == 2)
     {
        animHash = Animator.StringToHash("level_up_2items");
     }
     else
     {
        animHash = Animator.StringToHash("level_up_1item");
     }

     if(checkGemLv < level)
     {
        CalCheckGemPoint();
     }
     else
     {
        RefeshCheckGemPoint();
     }
  }

  /// <summary>
  /// Walks levelList treating index i as level i+1 and places checkpoints in groups of four: the
  /// first in LEVEL_POINT_START, the next three in LEVEL_POINT[0..2]. It stops after a full group
  /// whose last checkpoint is at or above the saved level. If the list runs out first, checkGemLv
  /// keeps the last checkpoint found.
  /// </summary>
  void CalCheckGemPoint()
  {
      int pointNum = 0;
     int levelCount = ConfigManager.fruitFieldConfig.levelList.Length;
     for(int i = 0; i<levelCount;i++)
     {
         LevelData lvData = ConfigManager.fruitFieldConfig.levelList[i];
         if(lvData.gem_check_point)
         {
             checkGemLv = i+1;
             if(pointNum == 0)
             {
                LEVEL_POINT_START.text = string.Format("Lv.{0}",checkGemLv);
             }
             else
             {
                LEVEL_POINT[pointNum-1].SetupData(checkGemLv);
             }
             pointNum++;
             
             if(pointNum == 4)
             {
               pointNum = 0;

               if(checkGemLv >= DataManager.I.saveData.level)
               {
                  break;
               }
             }            
         }
     }

     // With level 6 and checkGemLv 10, the bar fills to 0.6.
     float percent = DataManager.I.saveData.level/(float)checkGemLv;
     LEVEL_FILL.fillAmount = percent;

     LEVEL_POINT[0].CalPosition(checkGemLv);
     LEVEL_POINT[1].CalPosition(checkGemLv);
  }

  /// <summary>
  /// Keeps the labels from CalCheckGemPoint and only updates the gem slots and fill ratio.
  /// </summary>
  void RefeshCheckGemPoint()
  {
    LEVEL_POINT[0].RefeshPoint();
     LEVEL_POINT[1].RefeshPoint();
    LEVEL_POINT[2].RefeshPoint();

     float percent = DataManager.I.saveData.level/(float)checkGemLv;
     LEVEL_FILL.fillAmount = percent;
  }

  public override void WalkedIn()
  {
      animCtr.Play(animHash);
  }

  public void OnClose()
  {
      ViewManager.SwitchView(ViewIndex.MainView);
  }
}
