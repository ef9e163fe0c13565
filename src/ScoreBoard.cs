/*
 * Draws one player's bowling score card and animates it. The constructor builds the background,
 * the grid lines, an optional tab row, a hidden winner cup and the text slots, all parented to the
 * background sprite. The game then fills them in through SetBallScore, SetRoundScore and SetScore,
 * and calls Update every frame. SetBallScore records which mark was just written, and Update uses
 * that to flash the mark and the card. When the turn passes, Update also hands the highlight
 * colour on to the next player's card through the shared DebugGUI.
 */
using UnityEngine;

public class ScoreBoard
{
	public UISprite	scoreBoardBG;
	public UISprite scoreBoardLines;
	public UISprite	scoreBoardTab;
	public UISprite cup;
	
	/// <summary>
	/// Ten frame totals and 21 ball marks: two boxes for each of frames 0 to 8, plus three for the
	/// tenth frame (slots 18 to 20).
	/// </summary>
	private UITextInstance[]	points;
	private UITextInstance[]	ballPoints;
	
	private UITextInstance playerName;
	private UITextInstance allPoints;
	
	private DebugGUI		gui;
	private int				playerIndex;
	
	private float font1Scale = 1.0f;
	private float font2Scale = 0.8f;
	private float font3Scale = 1.0f;
	
	private float currTime;
	private int   currBallPoint = -1;
	
	private bool  tweenColor = false;
	
	private bool  isWin = false;
	
	/// <summary>
	/// The cup rocks between -10 and +10 degrees, and the sign of the speed gives its direction.
	/// </summary>
	private float cupAngle = 0.0f;
	private float cupAngleSpeed = 12.0f;
	
	public ScoreBoard(DebugGUI g, int index, int y, string name)
	{
		points = new UITextInstance[10];
		ballPoints = new UITextInstance[21];
		
		this.playerIndex = index;
		this.gui = g;
		
		int posX = 45;
		int width = 709;
		int scoreBoardHeight = 73;
		int scoreBoardTabHeight = 26;
		
		// On HD screens all three font scales are multiplied by 0.46, so the text keeps the same
		// size relative to the card.
		if (UI.isHD)
		{
			font1Scale *= 0.46f;
			font2Scale *= 0.46f;
			font3Scale *= 0.46f;
		}
		
		scoreBoardBG = Utils.CreateSprite("scorecardbg.png", posX, y, width, scoreBoardHeight, 20);
		scoreBoardLines = Utils.CreateSprite("scorecardlines.png", posX, y, width, scoreBoardHeight, 15);
		
		// Only the first card gets the column tab row, so scoreBoardTab stays null on every other
		// card.
		if (index == 0)
		{
			scoreBoardTab = Utils.CreateSprite("scorecardtabs.png", posX + 132, y - 25, 521, scoreBoardTabHeight, 15);
		}
		
		// The cup starts hidden by SetVisible until Win sets isWin.
		cup = Utils.CreateSprite("winner.png", 0, 0, 105, 149, 2, gui.cupToolkit);
		cup.parentUIObject = scoreBoardBG;
		cup.centerize();
		cup.localPosition = new Vector3(0, 100, 1);
		
		scoreBoardBG.color = new Color(0.5058824f, 0.6745098f, 0.46666667f);
		
		name = name.ToUpper();
		
		Vector2 namePos = Utils.ConvertScreenPos(10, (scoreBoardHeight - gui.font3.sizeForText(name, font3Scale).y) / 2.0f, 0);
		
		playerName = gui.font3.addTextInstance(name, namePos.x, namePos.y, Utils.GetTextScale() * font3Scale, 2, Color.white);
		playerName.parentUIObject = scoreBoardBG;
		// This local position, relative to the background, is what places the name once it is
		// parented.
		playerName.localPosition = Utils.ConvertScreenPos(10, -15.5f, 2);
		
		allPoints = gui.font3.addTextInstance("", 0, 0, Utils.GetTextScale() * font3Scale, 12, Color.white);
		allPoints.parentUIObject = scoreBoardBG;
		
		for (int i = 0; i < 10; i++)
		{
			points[i] = gui.font2.addTextInstance("", 0, 0, Utils.GetTextScale() * font2Scale, 12, Color.white);
			points[i].parentUIObject = scoreBoardBG;
		}
		
		for (int i = 0; i < 21; i++)
		{
			ballPoints[i] = gui.font1.addTextInstance("", 0, 0, Utils.GetTextScale() * font1Scale, 11, Color.white);
			ballPoints[i].autoRefreshPositionOnScaling = false;
			ballPoints[i].parentUIObject = scoreBoardBG;
		}
	}
	
	public void	Win()
	{
		isWin = true;
		
		// The cup fades in from transparent while shrinking from double size to normal over one
		// second.
		cup.alphaFromTo(1.0f, 0, 1.0f, Easing.Linear.easeIn);
		cup.scaleFromTo(1.0f, new Vector3(2, 2, 2), new Vector3(1, 1, 1), Easing.Linear.easeIn);
		cup.positionFromTo(1.0f, new Vector3(-10, -20, -15), new Vector3(-10, -20, -15), Easing.Linear.easeIn);
	}
	
	/// <summary>
	/// Round is 0 to 9; the text is centred in a 48-pixel column for frames 0 to 8 and in the
	/// 70-pixel tenth column, e.g. round 9 starts at 134 + 435.6 = 569.6.
	/// </summary>
	public void	SetRoundScore(int round, int score)
	{
		points[round].text = score.ToString();
		
		if (round < 9)
		{
			points[round].localPosition = Utils.ConvertScreenPos(134 + 48.4f * round + (48 - gui.font2.sizeForText(score.ToString(), font2Scale).x) / 2.0f, -25, 12);
		}
		else
		{
			points[round].localPosition = Utils.ConvertScreenPos(134 + 48.4f * round + (70 - gui.font2.sizeForText(score.ToString(), font2Scale).x) / 2.0f, -25, 12);
		}
	}
	
	public void SetBallScore(int round, int ball, int score, bool isSpare)
	{
		// Slot index is round * 2 + ball, so round 9 with balls 0 to 2 maps to slots 18 to 20.
		int count = round * 2 + ball;
		int posY = 3;
		
		// In frames 0 to 8, a strike that is not a spare is drawn in the second box, e.g. round 3
		// moves from slot 6 to slot 7.
		if (score == 10)
		{
			if (round < 9 && !isSpare)
			{
				ball++;
				count = round * 2 + ball;
			} 
			
			ballPoints[count].text = "X";
		}
		else
		{
			ballPoints[count].text = score.ToString();
		}
		
		// Later checks override earlier ones: "/" replaces the digit, and a score of 0 becomes
		// "-", drawn two pixels lower.
		if (isSpare)
		{
			ballPoints[count].text = "/";
		}
		
		if (score == 0)
		{
			ballPoints[count].text = "-";
			posY = 5;
		}
		
		// Each box is 24 pixels wide and the mark is centred in it, e.g. round 2, ball 1: 135 +
		// 96.4 + 24 + (24 - width) / 2.
		ballPoints[count].localPosition = Utils.ConvertScreenPos(135 + 48.2f * round + ball * 24 + (24 - gui.font1.sizeForText(ballPoints[count].text, font1Scale).x) / 2.0f, posY, 11);
		
		// Starts the flash animation in Update for this slot.
		currBallPoint = count;
		currTime = 0;
	}
	
	/// <summary>
	/// When true, the next flash passes the highlight colour to the next player's card once.
	/// </summary>
	public void	SetNextPlayer(bool nextPlayer)
	{
		tweenColor = nextPlayer;
	}
	
	public void	SetScore(int score)
	{
		allPoints.text = score.ToString();
		allPoints.localPosition = Utils.ConvertScreenPos(647 + (48 - gui.font3.sizeForText(score.ToString(), font3Scale).x) / 2.0f, -15.5f, 12);
	}
	
	public void	SetPlayerName(string name)
	{
		playerName.text = name;
	}
	
	public void SetVisible(bool visible)
	{
		scoreBoardBG.hidden = !visible;
		scoreBoardLines.hidden = !visible;
		
		if (scoreBoardTab != null)
		{
			scoreBoardTab.hidden = !visible;
		}
		
		playerName.hidden = !visible;
		
		for (int i = 0; i < 10; i++)
		{
			points[i].hidden = !visible;
		}
		
		for (int i = 0; i < 21; i++)
		{
			ballPoints[i].hidden = !visible;
		}
		
		allPoints.hidden = !visible;
		
		// The cup appears only after Win, even when the card is shown.
		cup.hidden = !visible || !isWin;
	}
	
	public void 	Update()
	{
		cupAngle += cupAngleSpeed * Time.deltaTime;
		
		// At speed 12 and angle 9.9, a 0.02 s frame gives 10.14, so the angle is clamped to 10 and
		// the speed becomes -12.
		if (Mathf.Abs(cupAngle) > 10.0f)
		{
			cupAngle = Mathf.Sign(cupAngleSpeed) * 10.0f;
			cupAngleSpeed = -cupAngleSpeed;
		}
		
		cup.eulerAngles = new Vector3(0, 0, cupAngle);
		
		if (currBallPoint >= 0)
		{	
			currTime += Time.deltaTime;
			float scale = 1.0f;

			// For the first half second the mark shrinks from scale 2 to 1 and its alpha rises
			// from 0 to 1, while the card holds the highlight colour.
			if (currTime < 0.5f)
			{
				scale = 2.0f - (currTime / 0.5f);
				scoreBoardBG.color = new Color(0.96862745f, 0.5803922f, 0.11372549f);
			}
			else if (currTime < 1.0f)
			{
				// With more than one player, this card fades back to its resting colour and the
				// next card, wrapping to card 0 after the last player, fades to the highlight
				// colour.
				if (tweenColor && gui.game.players.Count > 1)
				{
					ScoreBoard nextScore = gui.scoreBoards[0];
					if (playerIndex + 1 < gui.game.players.Count)
					{
						nextScore = gui.scoreBoards[playerIndex + 1];
					}
					
					scoreBoardBG.colorFromTo(0.5f, new Color(0.96862745f, 0.5803922f, 0.11372549f), new Color(0.5058824f, 0.6745098f, 0.46666667f), Easing.Linear.easeIn);
					nextScore.scoreBoardBG.colorFromTo(0.5f, new Color(0.5058824f, 0.6745098f, 0.46666667f), new Color(0.96862745f, 0.5803922f, 0.11372549f), Easing.Linear.easeIn);
				}
				
				// Cleared even when no tween ran, so the hand-off happens at most once per
				// SetNextPlayer(true).
				tweenColor = false;
			}
			
			// After one second, scale stays 1 and the mark is fully opaque.
			ballPoints[currBallPoint].localScale = new Vector3(scale, scale, 1);
			ballPoints[currBallPoint].color = new Color(1, 1, 1, 2 - scale);
		}
	}
}
