/*
 * Runs a matching game with four drag images and four drop targets. Start loads a pool of numbered
 * sprites from Resources and sorts it, and records the sprites shown on the drag images in
 * mDragSprites. mHead walks that pool in a ring to hand out new sprites. GC_GetResult compares a
 * target's sprite name with a dragged name. GC_NextSprite and GC_SuccessEffect play a scale effect
 * over the target, then repaint the drag images from mDragSprites. Four calls to IncrementMatches
 * show the win screen, and hiding it deals four fresh sprites through GC_FillSprites.
 */
using System.Collections;
using System.Collections.Generic;
using com.alnelio.edge;
using UnityEngine;
using UnityEngine.UI;
using Alnelio.Edge.MatchThePair;

namespace Alnelio.Edge.MatchTheShape
{
    public class MatchTheShape : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it points at the most recently awakened instance and stays null before
        /// any Awake runs.
        /// </summary>
        public static MatchTheShape Instance;

        //******* Extra GameObjs*********//
        public GameObject EventSystem_GO;
        public GameObject Camera_GO;
        public GameObject Canvas_GO;

        public GameObject winScreen;
       
      
     

        /// <summary>
        /// Order matters: AssignShuffledSpriteList writes mDragSprites[i] into the i-th image, and
        /// GC_FillSprites pairs image h with dropMeGameObjects[h].
        /// </summary>
        public List<Image> dragImages = new List<Image>();
        public List<DropMe> dropMeGameObjects;

        public GameObject[] Screens;

        public GameObject firstTargetEffectGO, secondTargetEffectGO, thirdTargetEffectGO, fourthTargetEffectGO;
        private Image firstTargetEffectImage, secondTargetEffectImage, thirdTargetEffectImage, fourthTargetEffectImage;
        private const string firstTargetName = "FirstTarget";
        private const string secondTargetName = "SecondTarget";
        private const string thirdTargetName = "ThirdTarget";
        private const string fourthTargetName = "FourthTarget";
        /// <summary>
        /// Scale the effects are reset to; PlayEffect tweens them down to 1, so an effect shrinks
        /// from 1.5 to 1.
        /// </summary>
        private Vector3 effectInitScale;

        /// <summary>
        /// The sprites the drag images should show, one per image; entries are found by sprite name
        /// and replaced as new sprites are dealt.
        /// </summary>
        private List<Sprite> mDragSprites;

        private Sprite[] mSprites;

        /// <summary>
        /// Matches made in the current round; reaching 4 ends it.
        /// </summary>
        private int m_matches = 0;
        /// <summary>
        /// Index of the last sprite dealt. It starts at 3, so the first sprite dealt is
        /// mSprites[4]. The pool needs at least four sprites, or the first ++mHead passes the array
        /// end.
        /// </summary>
        private int mHead = 3;

        private void Awake()
        {
            // Clearing the parents below moves the event system, camera and canvas to the scene
            // root, so they no longer follow this object's transform or active state.
            Instance = this;

            // Parenting all Managers to null
            EventSystem_GO.transform.parent = null;
            Camera_GO.transform.parent = null;
            Canvas_GO.transform.parent = null;
        }

        // Use this for initialization
        private void Start()
        {
            firstTargetEffectImage = firstTargetEffectGO.GetComponent<Image>();
            secondTargetEffectImage = secondTargetEffectGO.GetComponent<Image>();
            thirdTargetEffectImage = thirdTargetEffectGO.GetComponent<Image>();
            fourthTargetEffectImage = fourthTargetEffectGO.GetComponent<Image>();
            mSprites = Resources.LoadAll<Sprite>("MatchThePair");
            // Sorting by numeric value puts "2" before "10", which string order would not; a name
            // that is not an integer makes int.Parse throw FormatException.
            System.Array.Sort(mSprites, SortSpriteByName);
            mDragSprites = new List<Sprite>();
            foreach (Image dragImage in dragImages)
            {
                mDragSprites.Add(dragImage.sprite);
            }
            effectInitScale = Vector3.one*1.5f;
            // Hides every effect at the 1.5 scale before any can play.
            DisableAllEffects();
        }

        public void UI_PlayWinSound()
        {
            // Sound is optional: with no manager, nothing plays, and any exception thrown while
            // playing is caught so the game goes on; the two sound methods below work the same
            // way.
            try
            {
                if (Manager<SoundManager>.Instance != null)
                {
                    Manager<SoundManager>.Instance.PlaySound(SoundManager.Sounds.Win);
                }
            }
            catch (System.Exception e)
            {
            }
        }

        public void UI_PlayLooseSound()
        {
            try
            {
                if (Manager<SoundManager>.Instance != null)
                {
                    Manager<SoundManager>.Instance.PlaySound(SoundManager.Sounds.Wrong);
                }
            }
            catch (System.Exception e)
            {
            }
        }

        public void UI_PlayButtonSound()
        {
            try
            {
                if (Manager<SoundManager>.Instance != null)
                {
                    Manager<SoundManager>.Instance.ButtonSound();
                }
            }
            catch (System.Exception e)
            {
            }
        }
       

        public void DisableAllEffects()
        {
            firstTargetEffectGO.SetActive(false);
            secondTargetEffectGO.SetActive(false);
            thirdTargetEffectGO.SetActive(false);
            fourthTargetEffectGO.SetActive(false);
            firstTargetEffectGO.transform.localScale = effectInitScale;
            secondTargetEffectGO.transform.localScale = effectInitScale;
            thirdTargetEffectGO.transform.localScale = effectInitScale;
            fourthTargetEffectGO.transform.localScale = effectInitScale;
            // With no arguments, iTween.Stop halts every running iTween in the scene, not only the
            // effect tweens.
            iTween.Stop();
        }

        public void IncrementMatches()
        {
            m_matches++;
            // After exactly four matches, the win screen is shown once its delay passes, and the
            // count and each drop target's matched flag are cleared for the next round.
            if (m_matches == 4)
            {
                UI_ShowWinScreen();
                m_matches = 0;
                foreach (DropMe dropMe in dropMeGameObjects)
                {
                    dropMe.matched = false;
                }
            }
            
        }

        public bool GC_GetResult(Image target, string draggedImageName)
        {
            // Matching is by sprite name only. The override sprite's name is used when there is
            // one, otherwise the base sprite's name.
            var overrideImage = GC_GetOverrideImageSource(target);
            if (overrideImage == null)
            {
                if (GC_GetImageSource(target) == draggedImageName)
                {
                    return true;
                }
            }
            else if (overrideImage == draggedImageName)
            {
                return true;    
            }
            return false;
        }
        public IEnumerator GC_NextSprite(Image target, Image draggedImage)
        {
            // Ring walk over the pool: at the last index mHead becomes -1, so the pre-increment
            // yields 0. For example, with 10 sprites, mHead 9 deals mSprites[0].
            if (mHead == mSprites.Length - 1)
                mHead = -1;

            Sprite newSprite = mSprites[++mHead];
            Sprite oldSprite = draggedImage.sprite;
            // The dragged sprite's name must be in mDragSprites; if no name matches, FindIndex
            // returns -1 and the indexer throws.
            var index = mDragSprites.FindIndex(s => s.name == oldSprite.name);
            mDragSprites[index] = newSprite;

            PlayEffect(target.name);
            // The half-second wait shows the effect before the sprites change; afterwards the
            // target, its effect and the dragged image all hold the new sprite.
            yield return new WaitForSeconds(0.5f);
            
            AssignSpriteToEffect(target.name, newSprite);
            target.overrideSprite = newSprite;
            draggedImage.sprite = target.overrideSprite;
            
            // Writes mDragSprites back into the drag images by index, so each image ends up with
            // that list's entry for its slot.
            AssignShuffledSpriteList(dragImages);

            DisableAllEffects();
        }

        public void GC_FillSprites()
        {
            // Deals a new sprite to each of the four slots. For example, with mHead at 3 and ten
            // sprites, slots 0 to 3 get mSprites[4] to mSprites[7], and mHead ends at 7.
            for (int h = 0; h < 4; h++)
            {
                if (mHead == mSprites.Length - 1)
                    mHead = -1;
                Sprite newSprite = mSprites[++mHead];
                Sprite oldSprite = dragImages[h].sprite;
                var index = mDragSprites.FindIndex(s => s.name == oldSprite.name);
                mDragSprites[index] = newSprite;

                AssignSpriteToEffect(h,newSprite);
                dragImages[h].sprite = newSprite;
                
                // Drop target h gets the same sprite as drag image h, so each pair matches by
                // name.
                dropMeGameObjects[h].GetComponent<Image>().overrideSprite = newSprite;
            }
        }

        /// <summary>
        /// Plays the target's effect and repaints the drag images after half a second, without
        /// dealing a new sprite or hiding the effect.
        /// </summary>
        public IEnumerator GC_SuccessEffect(Image target, Image draggedImage)
        {
            PlayEffect(target.name);
            yield return new WaitForSeconds(0.5f);

            AssignShuffledSpriteList(dragImages);
        }

        /// <summary>
        /// Names other than the four constants are ignored, and every effect image keeps its
        /// sprite.
        /// </summary>
        private void AssignSpriteToEffect(string name, Sprite sprite)
        {
            switch (name)
            {
                case firstTargetName:
                    firstTargetEffectImage.sprite = sprite;
                    break;
                case secondTargetName:
                    secondTargetEffectImage.sprite = sprite;
                    break;
                case thirdTargetName:
                    thirdTargetEffectImage.sprite = sprite;
                    break;
                case fourthTargetName:
                    fourthTargetEffectImage.sprite = sprite;
                    break;
            }
        }

        private void AssignSpriteToEffect(int index, Sprite sprite)
        {
            switch (index)
            {
                case 0:
                    firstTargetEffectImage.sprite = sprite;
                    break;
                case 1:
                    secondTargetEffectImage.sprite = sprite;
                    break;
                case 2:
                    thirdTargetEffectImage.sprite = sprite;
                    break;
                case 3:
                    fourthTargetEffectImage.sprite = sprite;
                    break;
            }
        }

        private void PlayEffect(string name)
        {
            switch (name)
            {
                case firstTargetName:
                    PlayEffect(firstTargetEffectGO);
                    break;
                case secondTargetName:
                    PlayEffect(secondTargetEffectGO);
                    break;
                case thirdTargetName:
                    PlayEffect(thirdTargetEffectGO);
                    break;
                case fourthTargetName:
                    PlayEffect(fourthTargetEffectGO);
                    break;
            }
        }

        private void PlayEffect(GameObject effect)
        {
            effect.SetActive(true);
            // Scales from the current size, 1.5 after DisableAllEffects, to 1 over one second.
            iTween.ScaleTo(effect,Vector3.one ,1f);
        }

        /// <summary>
        /// In-place Fisher–Yates shuffle. The integer Random.Range excludes its maximum, so slot i
        /// swaps with a random slot from i to the end, itself included.
        /// </summary>
        private void ShuffleSpriteList(List<Sprite> spriteList)
        {
            for (int i = 0; i < spriteList.Count; i++)
            {
                Sprite temp = spriteList[i];
                int randomIndex = Random.Range(i, spriteList.Count);
                spriteList[i] = spriteList[randomIndex];
                spriteList[randomIndex] = temp;
            }
        }

        private void AssignShuffledSpriteList(List<Image> dragImages)
        {
            int i = -1;
            foreach (Image dragImage in dragImages)
            {
                dragImage.sprite = mDragSprites[++i];
            }
        }

        private int SortSpriteByName(Sprite s1, Sprite s2)
        {
            int _s1 = int.Parse(s1.name);
            int _s2 = int.Parse(s2.name);
            return _s1.CompareTo(_s2);
        }

        public static string GC_GetImageSource(Image image)
        {
            return image.GetComponent<Image>().sprite.name;
        }

        public static string GC_GetOverrideImageSource(Image image)
        {
            return image.GetComponent<Image>().overrideSprite.name;
        }

        public static string GC_GetImageTarget(Image image)
        {
            return image.name;
        }

        public void UI_HideWinScreen()
        {
            winScreen.SetActive(false);
            // Deals fresh sprites to all four slots so the next round starts anew.
            GC_FillSprites();
        }

        public void UI_ShowWinScreen()
        {
            StartCoroutine(ShowWinOnDelay());
        }

        public IEnumerator ShowWinOnDelay()
        {
            // The wait equals the one-second effect tween; the effects are hidden only after the
            // screen appears.
            yield return new WaitForSeconds(1.0f);
            UI_PlayWinSound();
            winScreen.SetActive(true);
            DisableAllEffects();
        }

        public void UI_Back()
        {
            // activeInHierarchy is also false when a parent is inactive, and in that case Back
            // leaves the minigame.
            if (Screens[(int) MatchThePairScreens.HowToPlay].activeInHierarchy)
            {
                Screens[(int) MatchThePairScreens.HowToPlay].SetActive(false);
            }
            else
            {
                UI_CloseScene();
            }
        }

        public void UI_ShowHowToPlay()
        {
            Screens[(int) MatchThePairScreens.HowToPlay].SetActive(true);
        }

        public void UI_HideHowToPlay()
        {
            Screens[(int) MatchThePairScreens.HowToPlay].SetActive(false);
        }

        /// <summary>
        /// Screens must be ordered by the numeric values of MatchThePairScreens, which index the
        /// array; hiding all screens first leaves only the chosen one active.
        /// </summary>
        public void UI_ShowScreen(MatchThePairScreens screen)
        {
            foreach (GameObject o in Screens)
            {
                o.SetActive(false);
            }
            Screens[(int) screen].SetActive(true);
        }

        public void UI_CloseScene()
        {
            Manager<MinigameManager>.Instance.GoBack();
        }
    } // MatchTheShape class
} // namespace
