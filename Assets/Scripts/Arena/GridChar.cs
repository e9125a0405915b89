/*
 * One cell of the arena grid. It wraps a UI object whose children are "text", "text_brown" and
 * "bg". Assigning GO looks up those children and resets the score to 0. Every later Score
 * assignment updates, in one pass, the text visibility, the text content, the background alpha,
 * the sprite and the font scale. It also copies the value into PseudoScore. ToSDKData exports the
 * object name and score as a plain GridCharSDK record.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace AlvoZo
{
    public class GridChar
    {
        private GameObject go;  //本身的gameobject

        private int score = 0;
        
        public GameObject GO  
        {
            get { return go; }
            // Assigning GO runs InitData immediately, so the object must already have its "text",
            // "text_brown" and "bg" children.
            set { go = value; InitData(); }
        }
        
        public Image Bg { get; set; }

        public Image BgLight { get; set; }

        public Int32 BgWidth { get; set; }
        public Int32 BgHeight { get; set; }

        public Text ScoreText { get; set; }
        public Text ScoreTextBrown { get; set; }
        public Vector2 Index { get; set; }
        /// <summary>
        /// The two coordinates are joined with no separator. For example, Index (2,3) gives "23".
        /// </summary>
        public string IndexStr
        {
            get { return Index.x.ToString() + Index.y.ToString(); }
        }

        /// <summary>
        /// Score 0 clears the text and hides the background. Scores 1 and 2 show the brown text and
        /// hide the normal one. Other scores do the reverse. The brown text always mirrors the
        /// normal text's content.
        /// </summary>
        public int Score
        {
            get { return score; }
            set
            {
                score = value;
                if (score == 0)
                {
                    ScoreText.text = string.Empty;
                    UIUtil.SetAlpha(Bg, 0);
                }
                else
                {
                    UIUtil.SetAlpha(Bg, 1);

                    if (score == 1 || score == 2)
                    {
                        UIUtil.SetAlpha(ScoreText, 0);
                        UIUtil.SetAlpha(ScoreTextBrown, 1);
                    }
                    else
                    {
                        UIUtil.SetAlpha(ScoreText, 1);
                        UIUtil.SetAlpha(ScoreTextBrown, 0);
                    }
                    ScoreText.text = score.ToString();
                }
                ScoreTextBrown.text = ScoreText.text;
                // The sprite name is the score as a string, so 0 loads "0" and 64 loads "64".
                // LoadImage remaps a few of these.
                LoadImage(score.ToString());

                // Only this branch scales the brown text, which is the one visible for 1 and 2.
                // Larger scores shrink the normal text as digits grow, each multiplied by
                // FONT_SCALE: 512 gives 1.5, 2048 gives 0.75 and 16384 gives 0.6.
                if (score <= 8)
                {
                    ScoreText.transform.localScale = new Vector3(1.6f * ArenaConfig.FONT_SCALE, 1.6f * ArenaConfig.FONT_SCALE, 1);
                    ScoreTextBrown.transform.localScale = new Vector3(1.6f * ArenaConfig.FONT_SCALE, 1.6f * ArenaConfig.FONT_SCALE, 1);
                }
                else if (score < 1000)
                {
                    ScoreText.transform.localScale = new Vector3(1.5f * ArenaConfig.FONT_SCALE, 1.5f * ArenaConfig.FONT_SCALE, 1);
                }
                else if (score < 10000)
                {
                    ScoreText.transform.localScale = new Vector3(0.75f * ArenaConfig.FONT_SCALE, 0.75f * ArenaConfig.FONT_SCALE, 1);
                }
                else
                {
                    ScoreText.transform.localScale = new Vector3(0.6f * ArenaConfig.FONT_SCALE, 0.6f * ArenaConfig.FONT_SCALE, 1);
                }
                // PseudoScore is overwritten on every Score assignment, so any separate value it
                // holds lasts only until the next one.
                this.PseudoScore = this.Score;
            }
        }

        public int PseudoScore { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitData()
        {
            Bg = GO.GetComponent<Image>();
            ScoreText = UIUtil.FindGOWithName(GO, "text").GetComponent<Text>();
            ScoreTextBrown = UIUtil.FindGOWithName(GO, "text_brown").GetComponent<Text>();
            BgLight = UIUtil.FindGOWithName(GO, "bg").GetComponent<Image>();
            // ResetData must come before the sizing below. Setting the score to 0 loads a sprite
            // through LoadSprite, and that is where BgWidth and BgHeight get set to 180.
            ResetData();
            GO.transform.localScale = Vector3.one;
            var rect = GO.GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, BgWidth);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, BgHeight);

            Bg.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }

        public void ResetData()
        {
            Score = 0;
        }

        public void ShowBgLight(bool show)
        {
            this.BgLight.gameObject.SetActive(show);
        }

        /// <summary>
        /// Score 1 reuses the sprite for 2, and any number of 16384 or more uses the 16384 sprite.
        /// For example, 32768 loads "16384".
        /// </summary>
        private void LoadImage(string name)
        {
            if (name == "1")
                name = "2";
            int number;
            if (int.TryParse(name, out number))
            {
                if (number >= 16384)
                {
                    name = "16384";
                }
            }


            Bg.sprite = LoadSprite(name);
        }

        /// <summary>
        /// Every load also fixes the background size fields at 180 by 180. InitData reads these
        /// when sizing the cell.
        /// </summary>
        private Sprite LoadSprite(string name)
        {
            Sprite sprite = ResManager.Instance.LoadSprite(name);
            this.BgWidth = 180;
            this.BgHeight = 180;
            return sprite;
        }

        public GridCharSDK ToSDKData()
        {
            GridCharSDK data = new GridCharSDK()
            {
                Name = this.GO.name,
                Score = this.Score,
            };
            return data;
        }
    }

    /// <summary>
    /// Plain data record holding a cell's object name and score.
    /// </summary>
    public class GridCharSDK
    {
        public string Name;
        public int Score;
    }
}
