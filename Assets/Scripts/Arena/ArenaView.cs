/*
 * Runs a 5x5 merge puzzle. Clicking an empty cell pulls the nearest tiles in the four straight
 * directions toward it, merges equal ones into that cell, then spawns a new tile, saves and checks
 * for game over. InitUI builds the cells and calls InitData, which starts the tutorial, loads a
 * save or resets the board. OnGridClick snapshots scores with Cache and calls Play, which reads
 * neighbours through Visit and PopVisit and hands the chosen directions to Move. MoveDirect
 * records each cell's end state in dicMove and starts tweens; OnTweenerCompleted applies those
 * states when the last tween ends, then calls Play again for chained merges or OnMoveZero to
 * finish the turn. _canClick stays false from Play until OnMoveZero, and scores, the best score
 * and several one-time flags persist through StorageUtil.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using AlvoZo;
using DG.Tweening;
using UnityEngine.SceneManagement;
using JsonFx.Json;

public class ArenaView : ViewBase
{
    /// <summary>
    /// Board size. MoveDirect parses the two digits after "grid" as row*10+column, so each index
    /// must stay below 10.
    /// </summary>
    private const int ROW = 5;
	private const int COLUMN = 5;
	/// <summary>
	/// Smallest goal shown. UpdateText raises the goal to twice the highest tile once that value
	/// exceeds this one.
	/// </summary>
	private const int TARGET_MIN = 256;
	/// <summary>
	/// Filled-cell counts above which CreateRandomGrid applies its spawn rules. Above 12 it redraws
	/// a spawn that sits between a mergeable pair; above 16 it may instead place the tile where it
	/// can merge.
	/// </summary>
	private const int RULE_1_NUM = 12;
	private const int RULE_2_NUM = 16;
	/// <summary>
	/// Percent chance in TryPlayAdShort of showing a page ad at game over.
	/// </summary>
	private const int AD_CHANCE = 80;
	/// <summary>
	/// Seconds for the slide, line and pop tweens. OnTweenerCompleted also reuses it as the
	/// starting scale factor of the merge pop.
	/// </summary>
	private const float MOVE_TIME = 0.4f;

	private const int GRID_OFFSET_X = 0;
	private const int GRID_OFFSET_Y = 0;
	private const int OFFSET_CENTER = -30;
	private int GRID_WIDTH = 100;
	private const string GRID = "grid";
	private const string GRID_BG = "grid_bg";

	private enum Direct
	{
		Left,
		TopLeft,
		TopRight,
		Right,
		BottomRight,
		BottomLeft,
		Up,
		Down
	}

	/// <summary>
	/// Visit scans only these four directions; the diagonal values appear only in the lookup
	/// tables.
	/// </summary>
	private List<Direct> DIRECTS = new List<Direct>(){
		Direct.Left,
		Direct.Right,
		Direct.Up,
		Direct.Down,
	};
	/// <summary>
	/// Maps a scan direction to the direction tiles slide in, back toward the clicked cell.
	/// </summary>
	private Dictionary<Direct, Direct> DIRECT_OPPOSITE = new Dictionary<Direct, Direct>(){
		{ Direct.Left, Direct.Right },
		{ Direct.Right, Direct.Left },
		{ Direct.TopLeft, Direct.BottomRight },
		{ Direct.BottomRight, Direct.TopLeft },
		{ Direct.TopRight, Direct.BottomLeft },
		{ Direct.BottomLeft, Direct.TopRight },
		{ Direct.Up, Direct.Down },
		{ Direct.Down, Direct.Up },
	};

    /// <summary>
    /// Tile cells keyed "grid" + row + column, so "grid32" is row 3, column 2.
    /// </summary>
    private Dictionary<string, AlvoZo.GridChar> dicGrid = new Dictionary<string, AlvoZo.GridChar>();
    /// <summary>
    /// Scores captured by Cache before each click and restored by Revert.
    /// </summary>
    private Dictionary<string, int> dicGridLast = new Dictionary<string, int>();
    /// <summary>
    /// Background cells keyed "grid_bg" + row + column, at the same positions as the tiles. They
    /// serve as slide destinations and highlights.
    /// </summary>
    private Dictionary<string, AlvoZo.GridChar> dicGridBg = new Dictionary<string, AlvoZo.GridChar>();
	/// <summary>
	/// Pending end state of the current move, keyed by tile name. MoveDirect fills it and
	/// OnTweenerCompleted applies it.
	/// </summary>
	private Dictionary<string, GridCharMove> dicMove = new Dictionary<string, GridCharMove>();

    /// <summary>
    /// Cell the current merge collects into. Play() with no argument continues from it for chained
    /// merges.
    /// </summary>
    private AlvoZo.GridChar _curGrid;
	private List<Image> lines = new List<Image>(6);
	
	private Image ball;
	/// <summary>
	/// True when the running move merges tiles, so its end adds the score and runs Play again.
	/// False when the move only slides the largest neighbour in.
	/// </summary>
	private bool _needUpdateScore = true;
	private bool _canClick = true;
	private ScoreModel _scoreModel = new ScoreModel();

	#region UIProp
	
	private Text tip;
	
	private Text best;
	private Text cur;
	private Text target;
	private Button setting;

	private Button revert;

	private GameObject guide;

    #endregion

	public GameObject goCenter;

    public override void InitUI(GameObject go)
    {
        base.InitUI(go);
		int x = 0;
		int y = 0;

		goCenter = FindGO("go_center");
		GameObject go_center_bg = FindGO("go_center/bg");
		GameObject go_center_grid = FindGO("go_center/grid");
		GameObject go_center_line = FindGO("go_center/line");
		GameObject grid = FindGO(GRID);
		SetLangText("go_top/l2", "best");
		SetLangText("go_top/cup_bg/Text", "goal");

		GameObject tempGO = null;
		GameObject bg = null;
        // Each cell is created twice from the same template: a background under go_center/bg and a
        // clickable tile under go_center/grid, both at the same spot.
        for (int i = 0; i < ROW; i++)
		{
			for (int j = 0; j < COLUMN; j++)
			{
				bg = GameObject.Instantiate(grid);
				bg.SetActive(true);
				bg.transform.SetParent(go_center_bg.transform);
				string index = i + "" + j;
				bg.name = GRID_BG + index;
				bg.transform.SetSiblingIndex(0);

				AlvoZo.GridChar gridC = new AlvoZo.GridChar();
				gridC.GO = bg;
				UIUtil.SetAlpha(gridC.Bg, 1);

				tempGO = GameObject.Instantiate(grid);
				tempGO.SetActive(true);
				tempGO.transform.SetParent(go_center_grid.transform);
				tempGO.name = GRID + index;

				AlvoZo.GridChar gridChar = new AlvoZo.GridChar();
				gridChar.GO = tempGO;
				gridChar.Index = new Vector2(i, j);
				
				Button btn = tempGO.GetComponent<Button>();
				// gridChar is declared inside the loop, so each listener captures its own cell.
				btn.onClick.AddListener(() =>
				{
					OnGridClick(gridChar);
				});

				int width = gridChar.BgWidth;
				int height = gridChar.BgHeight;
				GRID_WIDTH = width;
				// Centers the grid. With width 100, columns land at x = -200..200; if height is
				// also 100, rows land at y = -230..170 because OFFSET_CENTER shifts everything
				// down 30.
				x = -2 * width;
				y = -2 * height + OFFSET_CENTER;
				RectTransform rect = tempGO.GetComponent<RectTransform>();
				// The row index grows upward on screen, which matches Direct.Up adding one row in
				// GetDirectIndexDelta.
				rect.localPosition = new Vector3(width * j + x, height * i + y, 0);

				bg.GetComponent<RectTransform>().localPosition = rect.localPosition;
				bg.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

				dicGridBg[bg.name] = gridC;
				dicGrid[tempGO.name] = gridChar;
			}
		}

		guide = FindGO("go_center/guide/guide");
		guide.SetActive(false);
		GameObject go_bgEffect1 = FindGO("go_center/guide/guide/finger_bg");
		Animator animatorEffect1 = go_bgEffect1.AddComponent<Animator>();
		animatorEffect1.runtimeAnimatorController = ResManager.Instance.LoadAnim("blue_c");

		go_bgEffect1 = FindGO("go_center/guide/guide/finger/finger");
		animatorEffect1 = go_bgEffect1.AddComponent<Animator>();
		animatorEffect1.runtimeAnimatorController = ResManager.Instance.LoadAnim("pink_c");

		best = FindGO("go_top/best").GetComponent<Text>();
		best.text = "0";
		cur = FindGO("go_top/cur_bg/cur").GetComponent<Text>();
		target = FindGO("go_top/cup_bg/target").GetComponent<Text>();
		target.text = TARGET_MIN.ToString();
		setting = FindGO("go_top/setting").GetComponent<Button>();
		setting.onClick.AddListener(() =>
		{
			Setting();
		});
		GameObject line = FindGO("go_center/line/line");

		// Builds a pool of six line images reused by CreateLine. ClearLine hides them and rewinds
		// the pool index.
		for (int i = 0; i < 6; i++)
		{
			GameObject lineTemp = GameObject.Instantiate(line);
			lineTemp.transform.SetParent(go_center_line.transform);
			lineTemp.name = "line" + i;
			lineTemp.transform.localScale = Vector3.one;
			lines.Add(lineTemp.GetComponent<Image>());
		}
		ball = FindGO("go_center/line/ball").GetComponent<Image>();

		GameObject test = FindGO("go_top/test");
		tip = FindGO("go_top/test/tip").GetComponent<Text>();
		Button reset = FindGO("go_top/test/reset").GetComponent<Button>();
		revert = FindGO("go_top/test/revert").GetComponent<Button>();

		InitData();
    }

    #region 20180328 游戏逻辑

	public void InitData()
	{

		// Players without the stored finished-tutorial flag get the fixed tutorial layout; others
		// resume a saved board or start fresh. A board with no empty cell ends at once through
		// GameOver, bypassing the ad path of TryGameOver.
		int isOldDriver = StorageUtil.GetInt(ArenaConfig.STOREGE_IS_OLD_DRIVER);
		if (isOldDriver != 1)
		{
			InitNewHand();
		}
		else
		{
			int hasSave = StorageUtil.GetInt(ArenaConfig.STOREGE_HAS_SAVE);
			if (hasSave == 1)
			{
				LoadData();
			}
			else
			{
				ResetData();
			}
		}

		if (!HasScore0())
		{
			GameOver();
		}
	}

	public void ResetData()
	{
		// Zeroes every cell, then places three tiles of 1 and one tile of 2 on random empty cells.
		// CreateRandomGrid(1, 1, 3) gives the exponent range 0..0, so each of those three values
		// is 1. Setting IsFirstGameOver makes the first game over of this run take the confirm-ad
		// branch when a video ad is ready.
		cur.text = "0";
		target.text = TARGET_MIN.ToString();
		_scoreModel.Score = 0;
		_scoreModel.IsNewRecord = false;
		foreach (var item in dicGrid)
		{
			item.Value.ResetData();
		}
		CreateRandomGrid(1, 1, 3);
		CreateRandomGrid(2, 2, 1);

		UpdateText();
		int scoreBest = StorageUtil.GetInt(ArenaConfig.STOREGE_BEST);
		best.text = scoreBest.ToString();
		_scoreModel.Best = scoreBest;

		IsFirstGameOver = true;
	}

	public void ClearGridByRule()
	{
		// Removes every tile whose score falls inside the current spawn range from
		// GetSectionByRule, then saves. With a range of 4..64, tiles of 4 through 64 become empty.
		List<int> rule = GetSectionByRule();
		int section_min = rule[0];
		int section_max = rule[1];
		foreach (var item in dicGrid)
		{
			if (item.Value.Score >= section_min && item.Value.Score <= section_max)
				item.Value.Score = 0;
		}
		SaveData();
	}

	private void UpdateText(bool checkOpenTargetView = true)
	{
		// Sets the tip only for a few exact highest-tile values and sets the goal to max(256, 2 *
		// highest). If that goal passes the one on display and checkOpenTargetView is set, the
		// target view opens. A rate prompt also shows the first time each old goal is passed,
		// tracked per goal value. For example, a highest tile of 256 gives a goal of 512, passing
		// a displayed 256.
		int result = GetMaxScore();
		switch (result)
		{
			case 2:
			tip.text = "Game Start!";
			break;
            case 64:
            tip.text = "小伙子会玩哟";
            break;
            case 512:
            tip.text = "如同神一般";
            break;
            case 2048:
            tip.text = "啊不要停";
            break;
            case 8192:
            tip.text = "加油我要那个了";
            break;
            case 16384:
            tip.text = "行了，你最棒棒";
            break;
		};

		int tempTarget = Mathf.Max(TARGET_MIN, result * 2);
		// Reads the previous goal back from the label, so the label text must stay a plain
		// integer.
		int realTarget = int.Parse(target.text);
        if (tempTarget > realTarget && checkOpenTargetView)
		{
			TargetView view = (TargetView)UIManager.Instance.OpenView("target");
			view.SetData(result);
			if (StorageUtil.GetInt(ArenaConfig.STOREGE_ISFIRST_SCORE + realTarget) == 0)
            {
                StorageUtil.SetInt(ArenaConfig.STOREGE_ISFIRST_SCORE + realTarget, 1);
				Util.ShowRate();
			}
		}
		target.text = tempTarget.ToString();

		// Shrinks the goal label as the number gains digits: below 1000, below 10000, and larger.
		if (tempTarget < 1000)
		{
			target.transform.localScale = new Vector3(.6f * ArenaConfig.FONT_SCALE, .6f * ArenaConfig.FONT_SCALE, 1);
		}
		else if (tempTarget < 10000)
		{ 
			target.transform.localScale = new Vector3(.5f * ArenaConfig.FONT_SCALE, .5f * ArenaConfig.FONT_SCALE, 1);
		}
		else
		{
			target.transform.localScale = new Vector3(.4f * ArenaConfig.FONT_SCALE, .4f * ArenaConfig.FONT_SCALE, 1);
		}
	}

	private void OnGridClick(AlvoZo.GridChar grid){
		// Only empty cells are accepted. During the tutorial each step accepts one specific cell,
		// and the step counter drops before the move so OnMoveZero sees the next step's number.
		if (!_canClick)
			return;

		if (grid.Score != 0)
			return;

		#region 引导相关
		if (_newHandStep > 0)
		{
			if ((_newHandStep == 5 && grid.GO.name != "grid32") ||
				(_newHandStep == 4 && grid.GO.name != "grid30") ||
				(_newHandStep == 3 && grid.GO.name != "grid23") ||
				(_newHandStep == 2 && grid.GO.name != "grid03") ||
				(_newHandStep == 1 && grid.GO.name != "grid33"))
				return;

			_newHandStep--;
		}
		#endregion

		guide.SetActive(false);

		// The snapshot must be taken before Play changes any score, so that Revert can undo the
		// whole turn.
		Cache();
		Play(grid);
	}

	private void Play(AlvoZo.GridChar grid = null)
	{
		// For an empty cell, Play finds the smallest score shared by the nearest tiles of at least
		// two directions and pulls those in; with no such pair it slides in the largest nearest
		// tile without scoring. For a filled cell (a chained call) it pulls in nearest tiles equal
		// to the cell's score. With nothing to move, the turn ends through OnMoveZero.
		ClearLine();
		_canClick = false;
		_needUpdateScore = true;
		if (grid == null)
		{
			grid = _curGrid;
		}
		else
		{
			_curGrid = grid;
		}

		bool move = false;

		//Visit
		var visitData = Visit(grid);
		Dictionary<Direct, GridChar> firstScoreData = PopVisit(visitData);

		Dictionary<Direct, GridChar> addendData = new Dictionary<Direct, GridChar>();

		if (grid.Score == 0)
		{
			#region Do
			// minMin is the smallest score seen in two or more directions; maxMin is the largest
			// nearest score. Example: nearest 2 to the left, 2 above and 4 to the right give
			// minMin 2 and maxMin 4, so the left and up tiles merge.
			int minMin = 0;
			int maxMin = 0;

			foreach (var item1 in firstScoreData)
			{
				foreach (var item2 in firstScoreData)
				{
					if (item1.Value.Score == item2.Value.Score && !item1.Key.Equals(item2.Key))
					{
						if (item1.Value.Score < minMin || minMin == 0)
							minMin = item1.Value.Score;
					}
				}

				if (item1.Value.Score > maxMin || maxMin == 0)
					maxMin = item1.Value.Score;
			}

			addendData = new Dictionary<Direct, GridChar>();
			if (minMin != 0)
			{
				int value = minMin;
				foreach (var item2 in firstScoreData)
				{
					if (item2.Value.Score == value)
					{
						addendData.Add(item2.Key, item2.Value);
					}
				}

				move = true;
				Move(visitData, addendData, grid);
			}
			else if (maxMin != 0)
			{
				foreach (var item2 in firstScoreData)
				{
					if (item2.Value.Score == maxMin)
					{
						move = true;
						// The largest tile slides into the empty cell without merging, so the turn
						// ends after this move instead of chaining.
						_needUpdateScore = false;
						Move(visitData, addendData, grid, item2.Key);
						break;
					}
				}
			}
			#endregion
		}
		else
		{
			addendData = new Dictionary<Direct, GridChar>();
			foreach (var item2 in firstScoreData)
			{
				if (item2.Value.Score == grid.Score)
				{
					addendData.Add(item2.Key, item2.Value);
				}
			}

			if (addendData.Count > 0)
			{
				move = true;
				Move(visitData, addendData, grid);
			}
		}
        
		if (!move)
		{
            OnMoveZero();
		}

	}

    Dictionary<Direct, GridChar> PopVisit(Dictionary<Direct, List<GridChar>> visitData)
	{
		// For each direction, takes the first tile after the origin with a nonzero PseudoScore.
		// Directions that reach the edge without one are left out.
		Dictionary<Direct, GridChar> result = new Dictionary<Direct, GridChar>();
		foreach (var item1 in visitData)
		{
			Direct direct = item1.Key;
			List<GridChar> list = item1.Value;
			GridChar gridChar = null;
			for (int i = 1; i < list.Count; i++)
			{
				if (list[i].PseudoScore != 0)
				{
					gridChar = list[i];
					break;
				}
			}

			if (gridChar != null)
			{
				result.Add(direct, gridChar);  
			}
		}
        return result;
	}

	void Move(Dictionary<Direct, List<GridChar>> visitData, Dictionary<Direct, GridChar> addendData, GridChar gridTarget, Direct? minScoreDirect = null)
	{
		// Finishes any tweens still running from the previous move and clears dicMove. For every
		// direction it then compacts the nonzero tiles toward gridTarget. In addend directions the
		// first tile lands on gridTarget and the rest line up behind it. In other directions the
		// first tile stops next to gridTarget, except in minScoreDirect, where the first tile also
		// lands on it.
		foreach (var item in dicMove)
		{
			item.Value.Grid.GO.transform.DOComplete(false);
		}
		dicMove.Clear();

        int index = 0;
		int addDirectMinScoreOffset = 0;
        //Addend调整距离
		int addChange = 0;
        bool isAddDirect = false;

        int addendCount = addendData.Count;

		int lineIndex = 0;
        int moveDistanceOffset = 0;

        Vector3 StartPos = gridTarget.GO.transform.localPosition;
		foreach (var item in visitData)
		{
			Direct direct = item.Key;
			List<GridChar> list = item.Value;

			if (minScoreDirect == direct)
			{
				addDirectMinScoreOffset = 1;
			}
			else
			{
				addDirectMinScoreOffset = 0;
			}

			index = 0;

			if (addendData.ContainsKey(direct))
			{
				addChange = 0;
				isAddDirect = true;
			}
			else
			{
                addChange = -1;
                isAddDirect = false;
			}

			if (isAddDirect || (addendData.Count == 0 && minScoreDirect == direct))
			{
				moveDistanceOffset = -1;
			}
			else
			{
                moveDistanceOffset = 0;
			}

			bool first = true;
			// step = i - index + addChange + offset. In an addend direction with tiles at
			// positions 2 and 4, the first moves 2 steps onto the origin and the second moves 4 -
			// 1 = 3 steps to position 1. In a non-addend direction they move 1 and 2 steps, to
			// positions 1 and 2. Only the first tile of an addend direction is passed as the
			// merging one.
			for (int i = 1; i < list.Count; i++)
			{
				if (list[i].Score != 0)
				{
					MoveDirect(list[i], DIRECT_OPPOSITE[direct], i - index + addChange + addDirectMinScoreOffset, first && isAddDirect, addendCount);
					index++;
					first = false;
				}
			}
            
            int targetIndex = 0;
			int moveNum = 0;
            // targetIndex ends as the farthest nonzero position, and moveNum as the count of
            // nonzero tiles in this direction.
            for (int i = 1; i < list.Count; i++)
			{
				if (list[i].Score != 0)
				{
					targetIndex = i;
					moveNum++;
				}
			}
            

            #region 画线
			// Highlights backgrounds from the origin out to the farthest tile; OnTweenerCompleted
			// turns them all off.
			for (int i = 0; i <= targetIndex; i++)
            {
                dicGridBg[GRID_BG + list[i].IndexStr].ShowBgLight(true);
            }
			
			if (targetIndex != 0)
            {
                Vector3 endPos = list[targetIndex].GO.transform.localPosition;

                Image line = CreateLine(StartPos, endPos, direct);

                //放大
                var t1 = line.transform.DOScaleX(((float)moveNum + moveDistanceOffset) / targetIndex, MOVE_TIME * .9f);
                t1.SetUpdate(true);
                t1.SetEase(Ease.OutQuad);
                t1.OnComplete(() =>
                {
                    OnLineTweenerCompleted(line);
                });
            }
			

            #endregion
            lineIndex++;
		}
	}

    void MoveDirect(GridChar grid, Direct direct, int step, bool isAddDirect, int addendCount)
	{
		// Records in dicMove that grid's score ends up step cells away in direct, and starts the
		// slide tween. The source entry gets its grid and starting position but no Score here, so
		// a Score written earlier, when this tile was another move's destination, stays.
		int prefix = GRID.Length;

		string indexSrc = grid.GO.name.Substring(prefix);

		// A name suffix of "32" parses to 32, giving row 3, column 2. This only works with
		// single-digit indices.
		int row = int.Parse(indexSrc);
		int i = row / 10;
		int j = row % 10;

		Vector2 vecDelta = GetDirectIndexDelta(direct);

		string index = (i + vecDelta.x * step) + "" + (j + vecDelta.y * step);
		string nameGrid = GRID + index;
		string nameBg = GRID_BG + index;

		GridCharMove move = new GridCharMove();
		if (dicMove.ContainsKey(grid.GO.name))
		{
			move = dicMove[grid.GO.name];
		}
		else
		{
			dicMove.Add(grid.GO.name, move);
		}
		move.Grid = grid;
		move.OriPos = grid.GO.transform.localPosition;

		GridCharMove moveTarget = new GridCharMove();
		if (dicMove.ContainsKey(nameGrid))
		{
			moveTarget = dicMove[nameGrid];
		}
		else
		{
			dicMove.Add(nameGrid, moveTarget);
		}
		moveTarget.Grid = dicGrid[nameGrid];
		// addendCount counts the merging directions, plus one if the destination already holds a
		// tile. Two directions bringing 4 into an empty cell give 4 * 2^(2-1) = 8. One direction
		// bringing 8 into a cell holding 8 raises the count to 2 and gives 16.
		if (isAddDirect)
		{
			if (dicGrid[nameGrid].Score > 0)
			{
				addendCount++;
			}
            moveTarget.Score = (int)(grid.Score * Mathf.Pow(2, addendCount - 1));
			moveTarget.ScoreAdded = true;
		}
		else
		{
            moveTarget.Score = grid.Score;
		}

		// A tile already at its destination gets no tween, so it does not count toward moveCount.
		if (!MathUtil.IsEqual(grid.GO.transform.localPosition, dicGridBg[nameBg].GO.transform.localPosition))
		{
			// Drawn last so the sliding tile appears above the others.
			grid.GO.transform.SetAsLastSibling();
			Tweener tweener = grid.GO.transform.DOLocalMove(dicGridBg[nameBg].GO.transform.localPosition, MOVE_TIME);
			tweener.SetUpdate(true);
            tweener.SetEase(Ease.OutQuad);
            moveCount++;
            tweener.OnComplete(() => { OnTweenerCompleted(grid);});
		}
	}
	/// <summary>
	/// Number of slide tweens still running in the current move; the last one to finish applies
	/// dicMove.
	/// </summary>
	private int moveCount;
    void OnTweenerCompleted(GridChar grid)
	{
		// Runs after each finished slide but acts only when moveCount reaches zero. It then writes
		// every recorded score, restores OriPos where OriPosChange is set, pops merged tiles from
		// 0.4 scale back to full, and clears the highlights. A merging move adds the merged cell's
		// new score and calls Play again to chain in further equal neighbours; a slide-only move
		// ends the turn.
		moveCount--;
		if (moveCount != 0) return;

		foreach (var item in dicMove)
		{
			GridCharMove move = item.Value;
			move.Grid.Score = move.Score;

			if (move.OriPosChange)
			{
				move.Grid.GO.transform.localPosition = move.OriPos;
			}

            if (move.ScoreAdded)
			{
				Vector3 scale = move.Grid.GO.transform.localScale;
				move.Grid.GO.transform.localScale *= MOVE_TIME;
				Tween tween = move.Grid.GO.transform.DOScale(scale, MOVE_TIME);
				tween.SetEase(Ease.OutBack);
			}
		}

		foreach (var item in dicGridBg)
		{
			item.Value.ShowBgLight(false);
		}

		ball.gameObject.SetActive(false);

		if (_needUpdateScore)
		{
			AudioManager.Instance.Play("merge");
			UpdateScore(_curGrid.Score);
			Play();
		}
		else
		{
			OnMoveZero();
		}
	}

	void OnLineTweenerCompleted(Image line)
    {
        // Hides the finished line and resets its scale so the pool can reuse it.
        line.gameObject.SetActive(false);
        line.transform.localScale = Vector3.one;
    }

    void OnMoveZero()
    {
        // Ends a turn. It refreshes the goal, then either sets up the next tutorial step (a fixed
        // tile, the guide finger and hint lines toward the cell OnGridClick will accept) or spawns
        // one tile by rule. Afterwards it saves, checks for a full board and re-enables clicks.
        // Step 1 also stores the finished-tutorial flag.
        UpdateText();
        if (_newHandStep > 0)
		{
			Vector3 vec = Vector3.zero;
		    switch (_newHandStep)
		    {
			    case 4:
				CreateFixedGrid(new Vector2(2, 4), 1);
				vec = dicGrid["grid30"].GO.transform.localPosition;
				guide.transform.localPosition = vec;
				CreateLine(vec, dicGrid["grid10"].GO.transform.localPosition, Direct.Down);
				CreateLine(vec, dicGrid["grid32"].GO.transform.localPosition, Direct.Right);
				break;
			    case 3:
				CreateFixedGrid(new Vector2(0, 1), 2);
				vec = dicGrid["grid23"].GO.transform.localPosition;
				guide.transform.localPosition = vec;
				CreateLine(vec, dicGrid["grid21"].GO.transform.localPosition, Direct.Left);
				CreateLine(vec, dicGrid["grid24"].GO.transform.localPosition, Direct.Right);
				break;
			    case 2:
				CreateFixedGrid(new Vector2(4, 1), 2);
				vec = dicGrid["grid03"].GO.transform.localPosition;
				guide.transform.localPosition = vec;
				CreateLine(vec, dicGrid["grid01"].GO.transform.localPosition, Direct.Left);
				CreateLine(vec, dicGrid["grid23"].GO.transform.localPosition, Direct.Up);
				break;
			    case 1:
				CreateFixedGrid(new Vector2(1, 2), 2);
				vec = dicGrid["grid33"].GO.transform.localPosition;
				guide.transform.localPosition = vec;
				CreateLine(vec, dicGrid["grid30"].GO.transform.localPosition, Direct.Left);
				CreateLine(vec, dicGrid["grid03"].GO.transform.localPosition, Direct.Down);
				StorageUtil.SetInt(ArenaConfig.STOREGE_IS_OLD_DRIVER, 1);
				break;
		    }
			guide.SetActive(true);
		}
		else
		{
			CreateRandomGridByRule();
		}
		SaveData();
		if (!HasScore0())
		{
			TryGameOver();
		}
		_canClick = true;
    }

	private Vector2 GetDirectIndexDelta(Direct direct)
	{
		// The row delta comes first and the column delta second. Rows grow upward, so Up adds one
		// row.
		int iDelta = 0;
		int jDelta = 0;

		switch (direct)
		{
			case Direct.Left:
				iDelta = 0;
				jDelta = -1;
				break;
			case Direct.Right:
				iDelta = 0;
				jDelta = 1;
				break;
			case Direct.TopLeft:
				iDelta = 1;
				jDelta = -1;
				break;
			case Direct.TopRight:
				iDelta = 1;
				jDelta = 1;
				break;
			case Direct.BottomLeft:
				iDelta = -1;
				jDelta = -1;
				break;
			case Direct.BottomRight:
				iDelta = -1;
				jDelta = 1;
				break;
			case Direct.Up:
				iDelta = 1;
				jDelta = 0;
				break;
			case Direct.Down:
				iDelta = -1;
				jDelta = 0;
				break;
			default:
				break;
		}
		return new Vector2(iDelta, jDelta);
	}

	/// <summary>
	/// 创建线线线的方向
	/// </summary>
	/// <param name="direct"></param>
	/// <returns></returns>
    private int GetRotationZ(Direct direct)
    {
        // Returns degrees about Z for the line image: right is 0, up is 90, and diagonals use 60
        // and 120.
        int rotation = 0;
        switch (direct)
        {
            case Direct.Left:
				rotation = 180;
				break;
            case Direct.Right:
				rotation = 0;
				break;
            case Direct.TopLeft:
				rotation = 120;
				break;
            case Direct.BottomRight:
				rotation = -60;
				break;
            case Direct.TopRight:
				rotation = 60;
				break;
            case Direct.BottomLeft:
				rotation = -120;
				break;
            case Direct.Up:
				rotation = 90;
				break;
            case Direct.Down:
				rotation = -90;
				break;
        }
        return rotation;
    }

	#endregion

	#region 20180314

	/// <summary>
	/// 静态!并且已经修改，不要再调用
	/// </summary>
	/// <param name="grid"></param>
    private void Play_static(AlvoZo.GridChar grid)
    {
		// Applies merges straight to the scores with no tweens. It doubles grid and zeroes the
		// matching neighbours in a loop, then shifts the remaining tiles in each direction toward
		// grid.
		var visitData = Visit(grid);

        Direct? minScoreDirect = null;
		Dictionary<Direct, GridChar> dirList = new Dictionary<Direct, GridChar>();
		bool forWhile = true;
		// For an empty grid the loop ends once fewer than two directions merged. For a filled grid
		// it ends when no neighbour matches, after the score is added.
		while (forWhile)
		{
			Dictionary<Direct, GridChar> firstScoreData = PopVisit(visitData);

			if (grid.Score == 0)
			{
				int minMin = 0;
				int maxMin = 0;

				foreach (var item1 in firstScoreData)
				{
					foreach (var item2 in firstScoreData)
					{
						if (item1.Value.Score == item2.Value.Score && !item1.Key.Equals(item2.Key))
						{
							if (item1.Value.Score < minMin || minMin == 0)
								minMin = item1.Value.Score;
						}
					}

					if (item1.Value.Score < maxMin || maxMin == 0)
						maxMin = item1.Value.Score;
				}

				if (minMin != 0)
				{
					int value = minMin;
					dirList = new Dictionary<Direct, GridChar>();
					foreach (var item2 in firstScoreData)
					{
						if (item2.Value.Score == value)
						{
							dirList.Add(item2.Key, item2.Value);
						}
					}

					grid.Score = value * 2;
					foreach (var dir in dirList)
					{
						dir.Value.Score = 0;
					}
					minScoreDirect = null;
				}
				else if (maxMin != 0)
				{
					foreach (var item2 in firstScoreData)
					{
						if (item2.Value.Score == maxMin)
						{
							minScoreDirect = item2.Key;
							break;
						}
					}
				}
				
				if (dirList.Count < 2)
				{
					forWhile = false;
				}
			}
			else
			{
				dirList = new Dictionary<Direct, GridChar>();
				foreach (var item2 in firstScoreData)
				{
					if (item2.Value.Score == grid.Score)
					{
						dirList.Add(item2.Key, item2.Value);
					}
				}
				
				if (dirList.Count > 0)
				{
					grid.Score = grid.Score * 2;
					foreach (var dir in dirList)
					{
						dir.Value.Score = 0;
					}
				}
				else
				{
					UpdateScore(grid.Score);
					forWhile = false;
				}
			}
		}

		// count is the run of empty cells from the starting position. Every later tile shifts back
		// by that count, and the tail of the list is emptied.
		foreach (var dir in DIRECTS)
		{
			List<GridChar> list = visitData[dir];
			int count = 0;

			int minScoreOffset = 1;
			if (minScoreDirect.HasValue && minScoreDirect == dir)
			{
				minScoreOffset = 0;
			}

            for (int i = minScoreOffset; i < list.Count; i++)
			{
				if (list[i].Score == 0)
				{
					count++;
				}
				else
				{
					break;
				}
			}

			for (int i = minScoreOffset; i < list.Count; i++)
			{
				if (i + count >= list.Count)
				{
					list[i].Score = 0;
				}
				else
				{
					list[i].Score = list[i + count].Score;
				}
			}
	    }
	}

	Dictionary<Direct, List<GridChar>> Visit(GridChar grid)
	{
		// For each of the four directions, lists the cells from grid out to the board edge, with
		// grid itself at index 0.
		Dictionary<Direct, List<GridChar>> result = new Dictionary<Direct, List<GridChar>>();
		foreach (var direct in DIRECTS)
		{
			result.Add(direct, VisitDirect(grid, direct, new List<GridChar>()));
		}
		return result;
	}

	List<GridChar> VisitDirect(GridChar grid, Direct direct, List<GridChar> result)
	{
		result.Add(grid);
		Vector2 delta = GetDirectIndexDelta(direct);
		// Builds the next name from the index. A name outside the board, such as "grid-10" or
		// "grid25", is not in dicGrid and ends the walk.
		string name = GRID + (grid.Index.x + delta.x) + "" + (grid.Index.y + delta.y);
		if (dicGrid.ContainsKey(name))
		{
			return VisitDirect(dicGrid[name], direct, result);
		}
		return result;
	}

	void CreateFixedGrid(Vector2 v2, int score)
	{
		DebugUtil.Log("bbbb " + v2.ToString());
		// Sets a tile by (row, column): (3, 4) sets grid34.
		dicGrid[GRID + v2.x + "" + v2.y].Score = score;
	}

	void CreateRandomGrid(int min, int max, int num)
	{
		// Places num tiles on random empty cells with values 2^k, where k runs from log2(min) to
		// log2(max); min 4 and max 64 give 4 through 64. num is capped at the number of empty
		// cells. Above RULE_2_NUM filled cells, half the time the first new tile goes to the first
		// empty cell where it could be merged. Above RULE_1_NUM, unless that branch was taken, a
		// first pick lying between a mergeable pair is redrawn once.
		int start_min = 0;
	    if (min > 1)
	    {
		    start_min = (int)Mathf.Log(min, 2);
	    }
	    int start_max = 0;
	    if (max > 1)
	    {
		    start_max = (int)Mathf.Log(max, 2);
	    }
	    List<GridChar> list = new List<GridChar>();
		foreach (var item in dicGrid)
		{
			if (item.Value.Score == 0)
				list.Add(item.Value);
		}

		int maxNum = list.Count;
		if (num > maxNum)
		{
			num = maxNum;
		}

		List<int> scoreList = new List<int>();
		while (scoreList.Count < num)
	    {
		    int r = UnityEngine.Random.Range(start_min, start_max + 1);
		    scoreList.Add((int)Mathf.Pow(2, r));
	    }

		int scoreNum = HasScoreNum();
        // findNum holds positions in list chosen by MathUtil.RandomSome.
        List<int> findNum = MathUtil.RandomSome(list.Count, num);
		string debugStr = string.Empty;
		bool rule12unMatch = true;

		if (scoreNum > RULE_2_NUM)
		{
			debugStr += "满足【规则2】\r\n";
			int rd = UnityEngine.Random.Range(0, 2);
			if (rd == 1)
			{
				rule12unMatch = false;
				bool canAdd = false;
				debugStr += "50%选择可合成\r\n";
				for (int i = 0; i < list.Count; i++)
				{
					// PseudoScore takes the candidate value only for the CanAdd test, then is set
					// back to the cell's score.
					list[i].PseudoScore = scoreList[0];
					canAdd = CanAdd(list[i], false);
					list[i].PseudoScore = list[i].Score;
					if (canAdd)
					{
						findNum[0] = i;
						debugStr += "可合成格子位置为：" + list[i].Index.ToString() + "\r\n"; 
						break;
					}
				}

				if (!canAdd)
				{
					debugStr += "没找到可合成格子\r\n";
				}
			}
			else
			{
				debugStr += "50%不选择可合成，转入【规则1】\r\n";
			}
		}

		if (scoreNum > RULE_1_NUM && rule12unMatch && findNum.Count > 0)
		{
			debugStr += "满足【规则1】\r\n";
			bool canAdd = CanAdd(list[findNum[0]], true);
			debugStr += "格子位置为：" + list[findNum[0]].Index.ToString() + "\r\n";
			if (canAdd)
			{
				debugStr += "存在可合成路线，重新创建\r\n";
				findNum = MathUtil.RandomSome(list.Count, num);
			}
			else
			{
				debugStr += "不阻挡可合成路线\r\n";
			}
		}

		// l walks positions in list and m walks values in scoreList. Chosen cells get their value
		// and a pop-in from 0.3 scale.
		int l = 0;
		int m = 0;
		foreach (var item in list)
		{
			if (findNum.Contains(l++))
			{
				if (scoreNum > RULE_1_NUM || scoreNum > RULE_2_NUM)
				{
					debugStr += "最终生成位置为：" + item.Index.ToString();
				}
				else
				{
					debugStr += string.Empty;
				}
				item.Score = scoreList[m++];
				
				Vector3 scale = item.ScoreText.transform.localScale;
				item.ScoreText.transform.localScale *= .3f;
				Tween tween = item.ScoreText.transform.DOScale(scale, MOVE_TIME);
				tween.SetEase(Ease.OutBack);
			}
		}

		DebugUtil.Log(debugStr);
	}

	bool CanAdd(GridChar grid, bool ignoreGridScore)
	{
		
		// Tests whether some empty cell in grid's straight-line runs of zero PseudoScore would, if
		// clicked, see two equal nearest tiles in different directions whose bounding box contains
		// grid. Example: 2s at (2,2) and (2,4) with (2,3) empty; clicking (2,3) sees both, and
		// (2,2) lies in that box. Without ignoreGridScore the pair must equal grid's PseudoScore
		// and grid itself is skipped. With it, any equal pair counts and grid's own cell is also
		// scanned.
		int start = 1;
	    if (ignoreGridScore)
	    {
		    start = 0;
	    }
		Dictionary<Direct, List<GridChar>> visitData = Visit(grid);
		foreach (var item1 in visitData)
		{
			for (int i = start; i < item1.Value.Count; i++)
			{
				GridChar visitGrid = item1.Value[i];
				if (visitGrid.PseudoScore == 0)
				{
					Dictionary<Direct, List<GridChar>> visitData2 = Visit(visitGrid);
					var firstScoreData = PopVisit(visitData2);
					foreach (var data1 in firstScoreData)
					{
						foreach (var data2 in firstScoreData)
						{
							float minx = Mathf.Min(data1.Value.Index.x, data2.Value.Index.x);
							float maxx = Mathf.Max(data1.Value.Index.x, data2.Value.Index.x);

							float miny = Mathf.Min(data1.Value.Index.y, data2.Value.Index.y);
							float maxy = Mathf.Max(data1.Value.Index.y, data2.Value.Index.y);

							if (data1.Value.PseudoScore == data2.Value.PseudoScore && !data1.Key.Equals(data2.Key))
							{
								if (data1.Value.PseudoScore == grid.PseudoScore || ignoreGridScore)
								{
									if (grid.Index.x >= minx && grid.Index.x <= maxx && grid.Index.y >= miny && grid.Index.y <= maxy)
									{
										return true;
									}
								}
							}
						}
					}
				}
				else
				{
					break;
				}
			}
		}

		return false;
	}

	int GetMinScore()
	{
		// Returns the smallest nonzero score, or 0 on an empty board. Because && binds tighter
		// than ||, an empty cell can set min only while min is still 0, so once a tile is seen all
		// zeros are skipped.
		int min = 0;
		foreach (var item in dicGrid)
	    {
		    if (item.Value.Score < min && item.Value.Score != 0 || min == 0)
		    {
			    min = item.Value.Score;
		    }
	    }

		return min;
	}

	int GetMaxScore()
	{
		int max = 0;
		foreach (var item in dicGrid)
		{
			if (item.Value.Score > max)
			{
				max = item.Value.Score;
			}
		}

		return max;
	}

	/// <summary>
	/// 根据规则创建格子
	/// </summary>
	void CreateRandomGridByRule()
	{
        List<int> rule = GetSectionByRule();
        int min = rule[0];
        int max = rule[1];
		CreateRandomGrid(min, max, 1);
    }

    private List<int> GetSectionByRule()
    {
        // Computes the spawn range. The upper bound is the larger of 128 and the top tile, divided
        // by 32, so it is at least 4. The lower bound is 1, unless the smallest tile is not 1 and
        // the top tile exceeds 128; then it is the smaller of that tile and 2^ceil((log2 top - 7)
        // / 2). Example: top 2048 and smallest 8 give ceil(4 / 2) = 2, then min(8, 4) = 4, so the
        // range is 4..64.
        int MAX_SCORE_MIN = 128;
		int MAX_SCORE_DIVISOR = 32;

		List<int> result = new List<int>(2);
		int section_min = GetMinScore();
        int section_max = GetMaxScore();
        section_max = Math.Max(MAX_SCORE_MIN, section_max);
		int result_max = section_max / MAX_SCORE_DIVISOR;

		int result_min = section_min;
		if (section_min != 1 && section_max > MAX_SCORE_MIN)
		{
			//找到section_max 是2的几次方
			int pow = (int)Math.Log(section_max, 2);
			//找到MAX_SCORE_MIN 是2的几次方
			int pow_min = (int)Math.Log(MAX_SCORE_MIN, 2);
			result_min = (int)Mathf.Min(section_min, Mathf.Pow(2, Mathf.Ceil((pow - pow_min) / 2.0f)));
		}
		else
		{
			result_min = 1;
		}

		DebugUtil.Log("minResult end " + result_min);

		result.Add(result_min);
		result.Add(result_max);

		return result;
	}

	int HasScoreNum()
	{
		int num = 0;
		foreach (var item in dicGrid)
		{
	        if (item.Value.Score != 0)
		        num++;
		}
		return num;
	}

	bool HasScore0()
	{
		bool has = false;
		foreach (var item in dicGrid)
		{
	        if (item.Value.Score == 0)
	        {
		        has = true;
		        break;
	        }
		}
		return has;
	}

	/// <summary>
	/// Stored flag that flips each time TryGameOver finds a video ad ready. Reset and tutorial
	/// start set it true.
	/// </summary>
	private bool IsFirstGameOver
	{
		get
		{
            int value = StorageUtil.GetInt(ArenaConfig.STOREGE_ISFIRST_GAMEOVER);
            return value == 1;
		}
		set
		{
			int savedValue = value ? 1 : 0;
            StorageUtil.SetInt(ArenaConfig.STOREGE_ISFIRST_GAMEOVER, savedValue);
		}
	}

	public void TryGameOver()
	{
		// When a video ad is loaded, alternates between opening the confirmad view, which does not
		// call GameOver here, and the page-ad path. Without a loaded video ad it always takes the
		// page-ad path.
		if (PGSdk.IsAdLoaded(PGSdkAdsType.VideoAds))
		{
			if (IsFirstGameOver)
			{
				UIManager.Instance.OpenView("confirmad");
			}
			else
			{
				TryPlayAdShort();
			}
			IsFirstGameOver = !IsFirstGameOver;
		}
		else
		{
			TryPlayAdShort();
		}
	}

	private void TryPlayAdShort()
	{
        // Picks a page ad with AD_CHANCE percent odds, but never on two game overs in a row: after
        // an ad is picked, the next call only clears hasPlayedAd. GameOver follows either way.
        if (!hasPlayedAd)
        {
            int value = UnityEngine.Random.Range(0, 100);
            if (value < AD_CHANCE)
            {
                PlayAdShort();
                hasPlayedAd = true;
            }
        }
        else
        {
			hasPlayedAd = false;
        }
        GameOver();
	}

	private bool hasPlayedAd;

	private void PlayAdShort()
	{
		if (PGSdk.IsAdLoaded(PGSdkAdsType.PageAds))
		{
			PGSdk.ShowAd(PGSdkAdsType.PageAds);
		}
	}

	private void PlayAdLong()
	{
		Debug.Log("PlayAdLong");
		if (PGSdk.IsAdLoaded(PGSdkAdsType.VideoAds))
		{
			PGSdk.ShowAd(PGSdkAdsType.VideoAds);
		}
	}

	void GameOver()
	{
		// Clears the save flag so the next InitData starts a new board, then opens the score view.
		// For a new record above 3000 it shows the rate prompt once per stored day of month; only
		// the Day part is compared, and an unparsable stored time counts as day 0.
		tip.text = "Game Over!";
		ClearSave();
		ScoreView scoreView = (ScoreView)UIManager.Instance.OpenView("score");
		scoreView.SetData(_scoreModel);

		if (_scoreModel.Score > 3000 && _scoreModel.IsNewRecord)
		{
			string lastDateTimeStr = StorageUtil.GetString(ArenaConfig.STOREGE_BREAK_RECORD_TIME);
			int lastDay = 0;
			if (!string.IsNullOrEmpty(lastDateTimeStr))
			{
				try
				{
					lastDay = Convert.ToDateTime(lastDateTimeStr).Day;
				}
				catch
				{
					// ignored
				}
			}

			int currentDay = DateTime.Now.Day;
			if (currentDay != lastDay)
			{
				Util.ShowRate();
				StorageUtil.SetString(ArenaConfig.STOREGE_BREAK_RECORD_TIME, DateTime.Now.ToString());
			}
		}

		PGSdk.LogGameOver(_scoreModel.Score.ToString(), _scoreModel.Best.ToString(), GetMaxScore().ToString(), GameDataToJson());

		AudioManager.Instance.Play("gameOver");
	}

	void UpdateScore(int score)
	{
        // Adds score to the running total. Passing the best score stores the new best at once and
        // marks the run as a new record.
        int curScore = _scoreModel.Score;
        int curBest = _scoreModel.Best;
        int newScore = curScore + score;
        _scoreModel.Score = newScore;
        if (newScore > curBest)
        {
            _scoreModel.Best = newScore;
            _scoreModel.IsNewRecord = true;
            StorageUtil.SetInt(ArenaConfig.STOREGE_BEST, newScore);
        }
		UpdateScoreText();
	}

	void UpdateScoreText()
	{
		cur.text = _scoreModel.Score.ToString();
        best.text = _scoreModel.Best.ToString();
	}

	void Setting()
	{
		UIManager.Instance.OpenView("setting");
	}

	void Cache()
	{
		dicGridLast = new Dictionary<string, int>();
		foreach (var item in dicGrid)
		{
            dicGridLast.Add(item.Key, item.Value.Score);
		}
	}

	void Revert()
	{
		// Restores scores from the last Cache for each cell present in it, then saves.
		foreach (var item in dicGrid)
		{
			if (dicGridLast.ContainsKey(item.Key))
				item.Value.Score = dicGridLast[item.Key];
		}
		SaveData();
	}

	string GameDataToJson()
    {
        // Serializes each cell's ToSDKData result as a JSON array. SaveData stores this string,
        // and LoadData reads back each entry's Name and Score.
        List<AlvoZo.GridCharSDK> listGrids = new List<AlvoZo.GridCharSDK>();
        foreach (var item in dicGrid)
        {
			listGrids.Add(item.Value.ToSDKData());
        }
		return JsonWriter.Serialize(listGrids);
    }

	public void LoadData(){
		// Expects an array of objects whose Name matches a dicGrid key and whose Score is an
		// integer. A score model that fails to parse is logged and leaves the current values.
		// UpdateText(false) refreshes the goal without opening the target view or the rate prompt.
		string jsonGrid = StorageUtil.GetString("grids");

		object gridsData = JsonReader.Deserialize<object>(jsonGrid);
		object[] arrGrid = (object[])gridsData;
		foreach (Dictionary<string, object> item in arrGrid)
		{
			dicGrid[item["Name"].ToString()].Score = (int)item["Score"];
		}

		string jsonScoreModel = StorageUtil.GetString("scoreModel");
		Dictionary<string, object> scoreModel = JsonReader.Deserialize<object>(jsonScoreModel) as Dictionary<string, object>;
        try
        {
            _scoreModel.Score = int.Parse(scoreModel["Score"].ToString());
            _scoreModel.Best = int.Parse(scoreModel["Best"].ToString());
            _scoreModel.IsNewRecord = bool.Parse(scoreModel["IsNewRecord"].ToString());
        }
        catch
        {
            DebugUtil.Log("[error]转换分数报错");
        }

		UpdateText(false);
		UpdateScoreText();
	}

	void SaveData()
	{
		// Marks a save as present; InitData checks this flag for returning players.
		StorageUtil.SetInt(ArenaConfig.STOREGE_HAS_SAVE, 1);
        StorageUtil.SetString("grids", GameDataToJson());
        StorageUtil.SetString("scoreModel", JsonWriter.Serialize(_scoreModel));
	}

	void ClearSave()
	{
		StorageUtil.SetInt(ArenaConfig.STOREGE_HAS_SAVE, 0);
	}

		void InitNewHand()
		{
        // Starts the tutorial at step 5 with a fixed 2 at (1,0) and 1s at (2,1), (0,2) and (3,4).
        // The guide finger sits on grid32, the only cell OnGridClick accepts at step 5.
        _newHandStep = 5;
        CreateFixedGrid(new Vector2(1, 0), 2);
		CreateFixedGrid(new Vector2(2, 1), 1);
		CreateFixedGrid(new Vector2(0, 2), 1);
		CreateFixedGrid(new Vector2(3, 4), 1);
		Vector3 vec = dicGrid["grid32"].GO.transform.localPosition;
		guide.transform.localPosition = vec;
		guide.SetActive(true);
		CreateLine(vec, dicGrid["grid34"].GO.transform.localPosition, Direct.Right);
		CreateLine(vec, dicGrid["grid02"].GO.transform.localPosition, Direct.Down);

		IsFirstGameOver = true;
	}

	void ClearLine()
	{
		// Hides all lines and the ball, and rewinds the pool so the next CreateLine takes
		// lines[0].
		for (int i = 0; i < lines.Count; i++)
		{
			lines[i].gameObject.SetActive(false);
		}
		ball.gameObject.SetActive(false);
		_lineIndex = 0;
	}

	/// <summary>
	/// Tutorial steps left; 0 means normal play.
	/// </summary>
	int _newHandStep = 0;
	int _lineIndex = 0;
	Image CreateLine(Vector3 targetPos, Vector3 edgePos, Direct direct)
    {
	    // Takes the next pooled line, places it at targetPos, sizes its width to the distance to
	    // edgePos, rotates it for direct, and moves the ball to targetPos. The pool holds six
	    // lines between ClearLine calls.
	    Image line = lines[_lineIndex++];
	    line.transform.localPosition = targetPos;
        line.gameObject.SetActive(true);
	    line.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (targetPos - edgePos).magnitude);
        line.transform.localRotation = Quaternion.Euler(0, 0, GetRotationZ(direct));

        ball.transform.localPosition = targetPos;
        ball.gameObject.SetActive(true);
        return line;
    }


    #endregion
}
