/*
 * Runs one game on a 7x7 board of Space cells built in Awake, each given a reference back to this
 * controller. The skill buttons set activeSkill. Depending on the confirm settings, a board click
 * then either uses the skill at once or shows its area as highlights through PreUseSkill and waits
 * for Confirm. EndTurn resolves enemy attacks, hit checks, ghost movement and spawning that grows
 * with the turn number, then advances the turn counter. Render redraws the board, texts and button
 * states from the player and follows every state change. GameOver passes the score to
 * GrandController and loads scene 4 after a short delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = System.Random;
using Vector2 = System.Numerics.Vector2;

public class GameController : MonoBehaviour
{
	//extra instantiated in editor
	public GrandController grandController;
	/// <summary>
	/// Played instead of GrandController's bgm while this scene runs, when the audio setting is 1,
	/// and stopped again in GameOver and Quit.
	/// </summary>
	public AudioSource bgm2;
	/// <summary>
	/// Index 0 is played for Q, W and E and index 1 for the move skill, so the list needs at least
	/// two entries once sound effects are on.
	/// </summary>
	public List<AudioSource> sound_effects = new List<AudioSource> ();

	public Canvas canvas;
	public GameObject grid;

	/// <summary>
	/// Distance between neighbouring grid cells, set once in Awake from the canvas size.
	/// </summary>
	private float UNITLENGTH;

	public Sprite UISprite;

	/// <summary>
	/// Passed to every Ghost, so spawn positions and ghost movement draw from one sequence.
	/// </summary>
	Random rng = new Random ();

	public Text turnText;

	public Player player;

	public Text lifeText;
	public Text bulletText;

	/// <summary>
	/// Indexed [row, column]: row 0 is the top line and (3,3) is the centre where the player
	/// starts. Each Space is given this array when it is built.
	/// </summary>
	Space[,] board = new Space[7, 7];

	/// <summary>
	/// Names loaded from Resources into sprites in Awake. Dictionary.Add throws on a repeated key,
	/// so this list must not repeat a name or contain UISprite. The help panel also looks up an
	/// entry named transparent.
	/// </summary>
	public List<string> spriteNames = new List<string> ();
	public Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite> ();

	/// <summary>
	/// Starts at 1 and is increased near the end of EndTurn, after spawning, so GrandSummon sees
	/// the number of the turn being closed.
	/// </summary>
	private int turn = 1;

	//move, Q, W, E
	public GameObject[] skillButtons = new GameObject[4];

	/// <summary>
	/// Key of the selected skill (M, Q, W or E), the marker End Turn while ending the turn waits
	/// for confirmation, or null when nothing is selected.
	/// </summary>
	private string activeSkill;
	/// <summary>
	/// Cell whose preview is currently highlighted. Null means Confirm uses the skill with the
	/// coordinates -1, -1.
	/// </summary>
	private Space activeSpace;
	/// <summary>
	/// Decides whether the next Render shows the confirm button.
	/// </summary>
	private bool activeConfirm;

	public GameObject endTurnButton;
	public GameObject confirmButton;

	public GameObject helpPanel;
	public GameObject panel;

	public Text helpPanelText;

	public Text specialText;
	public Image[] specialSkilImages;

	//settings
	private int endTurnSetting;
	/// <summary>
	/// Each setting is on when it equals 1. endTurnSetting ends the turn after a skill is used,
	/// confirmSetting makes skills preview first and wait for Confirm, and quickConfirmSetting lets
	/// a click on a highlighted cell confirm.
	/// </summary>
	private int confirmSetting;
	private int quickConfirmSetting;
	//default move at start, also after end turn
	private int defaultMoveSetting = 1;

	public void SetEndTurnSetting(int newValue)
	{
		endTurnSetting = newValue;
	}

	public void SetConfirmSetting(int newValue)
	{
		confirmSetting = newValue;
	}

	public void SetQuickConfirmSetting(int newValue)
	{
		quickConfirmSetting = newValue;
	}
	/// <summary>
	/// Awake does not copy this value from GrandController, so it stays 1 unless this setter is
	/// called.
	/// </summary>
	public void SetDefaultMoveSetting(int newValue)
	{
		defaultMoveSetting = newValue;
	}

	// Use this for initialization
	void Awake()
	{	
		// Ratio of the canvas centre x to the canvas width, scaled by 100 / 0.5. For example,
		// centre x 480 on a 960-wide canvas gives 0.5, so UNITLENGTH is 100.
		float canvasWidth = canvas.GetComponent<RectTransform>().position.x / canvas.GetComponent<RectTransform>().rect.width;
		float canvasScaleFactor = 0.5f;
		UNITLENGTH = 100 * canvasWidth / canvasScaleFactor;
		grandController = GameObject.Find("GrandController").GetComponentInParent<GrandController>();

		SetEndTurnSetting(grandController.GetEndTurnSetting());
		SetConfirmSetting(grandController.GetConfirmSetting());
		SetQuickConfirmSetting(grandController.GetQuickConfirmSetting());
		
		
		//build grid
		helpPanel.SetActive(false);
		//starting position of the top left grid
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{

				// j sets the horizontal offset and i the vertical offset from the centre cell.
				// With UNITLENGTH 100, cell [0,0] lands at (-300, 300), the top left, and [3,3] at
				// (0, 0), both before the canvas offset is added.
				float row_pos = (j - 3) * UNITLENGTH;
				float column_pos = (3 - i) * UNITLENGTH;

				GameObject newGrid = Instantiate(grid, new UnityEngine.Vector3(row_pos, column_pos, 0), Quaternion.identity, panel.transform) as GameObject;
				RectTransform rt = newGrid.GetComponent<RectTransform>();
				// Moves the cell from a position relative to the canvas to the canvas's world
				// position.
				rt.position = rt.position + canvas.transform.position;
				newGrid.GetComponentInParent<GridButton>().setGameControllerReference(this);

				board[i, j] = new Space(i, j, newGrid, board);

			}
		}


		//initialize sprites
		sprites.Add("UISprite", UISprite);
		foreach (string spriteName in spriteNames)
		{
			sprites.Add(spriteName, Resources.Load<Sprite>(spriteName));
		}

		//create player; need to create player first for create bot to work
		CreatePlayer();

		//initialize buttons
		for (int i = 0; i < skillButtons.Length; i++)
		{
			// The order of skillButtons must match M, Q, W, E. Each button's child named Image
			// gets the Resources sprite named after its skill. This reads player.skills, so it
			// must run after CreatePlayer.
			GameObject button = skillButtons[i];
			string key = (new string[] { "M", "Q", "W", "E" })[i];
			string skillName = player.skills[key].name;
			Debug.Log(skillName);
			button.transform.Find("Image").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>(skillName);

		}

		// Preselects the move skill, so the first board click moves the player.
		if (defaultMoveSetting == 1)
		{
			MoveButtonPressed();
		}
		// Spawns the starting ghosts, then the first Render draws them together with the player.
		InitialSpawn();
		Render();
		// Audio setting 1 swaps GrandController's music for this scene's track.
		if(grandController.GetAudioSetting() == 1)
		{
			grandController.bgm.Stop();
			bgm2.Play();
		}
	}

	/// <summary>
	/// Builds the player class named by the chosen character through reflection. The type must have
	/// a constructor taking one Space, or Activator throws. The player starts on the centre cell.
	/// </summary>
	private void CreatePlayer()
	{
		string path = grandController.GetCharacterName();
		Type myType = Type.GetType(path);
		if (myType == null)
		{
			// Type not found
			throw new Exception("Type " + path + " not found.");
		}
		Space startingSpace = board[3, 3];
		player = (Player)Activator.CreateInstance(myType, startingSpace);
		player.SetGameControllerReference(this);
	}

	//this is to solve the same skill being implemented multiple times at once problem
	public void ClickEvent(Space space)
	{
		

		// Clicks are ignored while no skill is selected.
		if (activeSkill != null)
		{
			// Without confirmation the skill fires at the clicked cell. If UseSkill returns false,
			// nothing changes and the skill stays selected, so another cell can be clicked.
			if (confirmSetting == 0)
			{
				if (player.UseSkill(activeSkill, (int)space.GetPosition().X, (int)space.GetPosition().Y))
				{
					//only end turn if skill was used
					
					ButtonPressSoundEffect(activeSkill);
					activeSkill = null;
					Render();
					if (endTurnSetting == 1)
					{
						EndTurn();
					}
					
				}
					
			}
			else
			{

				// Preview path: PreUseSkill gives the cells the skill would affect from this
				// target, or null when it cannot be previewed, in which case the click does
				// nothing.
				List<Vector2> positions = player.PreUseSkill(activeSkill, (int)space.GetPosition().X, (int)space.GetPosition().Y);
				//check if the preview can be made
				if (positions != null)
				{
					
					
					// Quick confirm applies only to a click on a cell that the current preview has
					// already highlighted.
					if ((quickConfirmSetting == 1) && (space.isHighLighted == true))
					{
						// No stored target, as after previewing a skill without a parameter, so
						// Confirm uses it with -1, -1.
						if (activeSpace == null)
						{
							Confirm();
						}
						else
						{
							List<Vector2> positionsPrev = player.PreUseSkill(activeSkill, (int)activeSpace.GetPosition().X, (int)activeSpace.GetPosition().Y);
							Debug.Log(positions);
							Debug.Log(positionsPrev);
							// If the previews match, the second click confirms; Confirm still aims
							// at activeSpace, which covers the same cells. A different cell set
							// replaces the preview with this click's one.
							if (!ListVector2Equal(positions, positionsPrev))
							{
								
								UnHighLightAll();
								activeConfirm = player.CanUse(activeSkill);
								activeSpace = space;
								HighLightRender(positions);
								Render();
							}
							else
							{
								Confirm();
							}
							
							
						}
						
					}
					else
					{
						// Any other click replaces the preview. Highlights are cleared first so
						// only this target's cells stay lit, and the confirm button shows only if
						// CanUse allows the skill now.
						UnHighLightAll();
						activeConfirm = player.CanUse(activeSkill);
						activeSpace = space;
						HighLightRender(positions);
						Render();
					}
					
				}
				
				
				
			}
			
		}
		
	}
	//confirmed using activeSkill
	public void Confirm()
	{

		// Ignored while the help panel is open.
		if (helpPanel.activeSelf)
		{
			return;
		}
		UnHighLightAll();
		activeConfirm = false;

		// The End Turn marker staged by EndTurnButtonPressed is resolved here instead of being
		// passed to UseSkill.
		if(activeSkill == "End Turn")
		{
			activeSkill = null;
			EndTurn();
			return;
		}
		ButtonPressSoundEffect(activeSkill);
		// A null target means a skill without a parameter, which is sent -1, -1.
		if (activeSpace == null)
		{
			player.UseSkill(activeSkill, -1, -1);
		}
		else
		{
			player.UseSkill(activeSkill, (int)activeSpace.GetPosition().X, (int)activeSpace.GetPosition().Y);
		}


		// Clearing the selection before Render keeps any button from staying red.
		activeSkill = null;
		activeSpace = null;
		Render();
		if (endTurnSetting == 1)
		{
			EndTurn();
		}

	}

	//render the board
	private void Render()
	{

		//renderboard
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				// Each Space draws itself using the sprites dictionary.
				board[i, j].Render(sprites);
			}
		}

		turnText.text = "Turn: " + turn;
		lifeText.text = "Life: " + player.GetHealth();
		// Life colour: 3 or more is green, exactly 2 is yellow, and anything lower is a pinkish
		// red.
		if (player.GetHealth() >= 3)
		{
			lifeText.color = Color.green;
		}
		else if (player.GetHealth() == 2)
		{
			lifeText.color = Color.yellow;
		}
		else
		{
			lifeText.color = new Color(1, 0, 0.5f);
		}

		// bullets is shown as the Clear count, and GameOver stores the same value.
		bulletText.text = "Clear: " + player.bullets;

		// Every button returns to the base colour first, so only the selected one below turns red.
		PaintButtonsYellow();

		//button colors
		switch (activeSkill)
		{
			case "M":
				skillButtons[0].GetComponent<Image>().color = Color.red;
				break;

			case "Q":
				skillButtons[1].GetComponent<Image>().color = Color.red;
				break;

			case "W":
				skillButtons[2].GetComponent<Image>().color = Color.red;
				break;

			case "E":
				skillButtons[3].GetComponent<Image>().color = Color.red;
				break;
			
			case "End Turn":
				endTurnButton.GetComponent<Image>().color = Color.red;
				break;

		}

		//set interactable
		if (player.moved == true)
		{
			// After the player has moved, every skill button is disabled. Otherwise all are
			// enabled here and the cooldown loop below disables some again, so this step must come
			// first.
			SetButtonInteractable(false);
		}
		else
		{
				SetButtonInteractable(true);
		}
		
		//handle rendereing skill cooldown

		var skillIndex = new Dictionary<string, int>
			{
				{ "M", 0 },
				{ "Q", 1 },
				{ "W", 2 },
				{ "E", 3 }
			};
		// Every key in player.skills must be M, Q, W or E, or the skillIndex lookup throws. A
		// cooldown of 1 to 99 is written on the disabled button. At 100 or more the button is
		// disabled but its text is not set.
		foreach (KeyValuePair<string, Player.SkillInfo> skill in player.skills)
		{
			string skillName = skill.Key;
			int skillButtonArrayIndex = skillIndex[skillName];
			Player.SkillInfo skillValue = skill.Value;
			if (skillValue.cooldown > 0)
			{
				skillButtons[skillButtonArrayIndex].GetComponent<Button>().interactable = false;
				if (skillValue.cooldown < 100)
				{
					skillButtons[skillButtonArrayIndex].GetComponentInChildren<Text>().text = skillValue.cooldown.ToString();
				}
			}
			else
			{
				skillButtons[skillButtonArrayIndex].GetComponentInChildren<Text>().text = "";
			}
		}

		//confirmButton render
		confirmButton.SetActive(activeConfirm);

		//Supplemental Text for Each Character
		player.SpecialRender();
	}

	/// <summary>
	/// Resets every skill button and the end turn button to the base colour (236, 213, 152).
	/// </summary>
	private void PaintButtonsYellow(){
		foreach(GameObject button in skillButtons){
                	button.GetComponent<Image>().color = new Color32(236, 213, 152, 255);
            	}	
		endTurnButton.GetComponent<Image>().color = new Color32(236, 213, 152, 255);
	}


	//end turn button
	public void EndTurnButtonPressed()
	{
		if (helpPanel.activeSelf)
		{
			return;
		}
		player.ButtonPress("EndTurn");
		UnHighLightAll();
		// With confirmation on and the player not yet moved, ending the turn is staged as the End
		// Turn marker and waits for Confirm. Otherwise the turn ends at once.
		if ((confirmSetting == 1) && (!player.moved)) //can't undo end turn
		{
			activeSkill = "End Turn";
			activeConfirm = true;
			Render();
		}
		else
		{
			EndTurn();
		}
		
	}

	//end turn main routine
	public void EndTurn()
	{
		//need to unhighlight after doing things
		UnHighLightAll();
		
		//Player end turn routine
		PreEndTurn();

		//Ally stuff
		AttackAlly();
		// Enemies next to allies, then enemies next to the player, attack before HitCheck, so this
		// turn's attacks are checked in the same turn. ResetMomentum follows the check.
		AttackPlayer();
		HitCheck();
		
		// Ghost movement and spawning come after all attacks, so an enemy that appears this turn
		// first attacks in the next EndTurn, and new ghosts do not move until then.
		ResetMomentum();

		//enemy stuff
		GhostMove();
		//summon enemies
		GrandSummon();
		player.EndTurn();
		// Increased after GrandSummon, so the spawn table uses the number of the turn just played.
		turn++;
		// Reselects move for the new turn when default move is on.
		if (defaultMoveSetting == 1)
		{
			MoveButtonPressed();
		}
		Render();
	}

	private void PreEndTurn()
	{
		player.PreEndTurn();
		
	}

	/// <summary>
	/// Places a new Danmaku on a uniformly random empty cell. With no empty cell nothing spawns, so
	/// on a full board the spawn is skipped.
	/// </summary>
	private void SummonDanmaku()
	{
		//randomly summon enemy on free spot
		//find empty spots first
		List<Space> freeSpaces = new List<Space>();
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				Space curSpace = board[i, j];
				if (curSpace.IsEmpty())
				{
					freeSpaces.Add(curSpace);
				}
			}
		}


		//randomly summon unit
		if (freeSpaces.Count > 0)
		{
			Space randomSpace = freeSpaces[rng.Next(freeSpaces.Count)];
			randomSpace.SetUnit(new Danmaku(randomSpace, player));

		}
	}

	/// <summary>
	/// Works like SummonDanmaku but places a Ghost, which keeps rng for its later moves.
	/// </summary>
	private void SummonGhost()
	{
		//randomly summon enemy on free spot
		//find empty spots first
		List<Space> freeSpaces = new List<Space>();
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				Space curSpace = board[i, j];
				if (curSpace.IsEmpty())
				{
					freeSpaces.Add(curSpace);
				}
			}
		}


		//randomly summon unit
		if (freeSpaces.Count > 0)
		{
			Space randomSpace = freeSpaces[rng.Next(freeSpaces.Count)];
			randomSpace.SetUnit(new Ghost(randomSpace, player, rng));

		}
	}

	/// <summary>
	/// dontSummon skips exactly one spawn wave and is reset here. Otherwise the wave grows with
	/// turn in bands of five. For example, turn 22 falls in the 21 to 25 band and asks for 3
	/// Danmaku and 2 Ghosts, while any turn past 40 asks for 6 and 3. Each spawn needs an empty
	/// cell, so fewer appear on a crowded board.
	/// </summary>
	private void GrandSummon()
	{
		//if killed with r, don't summon
		if (player.dontSummon)
		{
			player.dontSummon = false;
			return;
		}
		int numDanmaku;
		int numGhost;
		if (turn <= 15)
		{
			numDanmaku = 2;
			numGhost = 1;
		}
		else if (turn <= 20)
		{
			numDanmaku = 3;
			numGhost = 1;
		}
		else if (turn <= 25)
		{
			numDanmaku = 3;
			numGhost = 2;
		}
		else if (turn <= 30)
		{
			numDanmaku = 4;
			numGhost = 2;
		}
		else if (turn <= 35)
		{
			numDanmaku = 5;
			numGhost = 2;
		}
		else if (turn <= 40)
		{
			numDanmaku = 5;
			numGhost = 3;
		}
		else
		{
			numDanmaku = 6;
			numGhost = 3;
		}
		for (int i = 0; i < numDanmaku; i++)
		{
			SummonDanmaku();
		}
		for (int i = 0; i < numGhost; i++)
		{
			SummonGhost();
		}
	}

	/// <summary>
	/// Starts the game with up to five ghosts, each on a random empty cell.
	/// </summary>
	private void InitialSpawn()
	{
		for(int i = 0; i < 5; i++){
			SummonGhost();
		}
		
	}

	/// <summary>
	/// If ghosts moved during the scan, one stepping right or down into a cell not yet scanned
	/// would be found again and moved twice. Collecting first moves each ghost once.
	/// </summary>
	private void GhostMove()
	{
		//find all the ghosts first, can't do them while enumerating cause position changed
		List<Unit> ghosts = new List<Unit>();
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				if (board[i, j].GetUnit() is Ghost)
				{
					ghosts.Add(board[i, j].GetUnit());
				}
			}
		}
		//actual movement
		foreach (Unit unit in ghosts)
		{
			(unit as Ghost).RandomMove();
		}

	}

	/// <summary>
	/// Each Enemy on a cell next to the player's cell attacks the player once.
	/// </summary>
	private void AttackPlayer()
	{
		List<Space> neighbors = player.GetSpace().GetNeighbors();
		foreach (Space space in neighbors)
		{
			if ((space.GetUnit() != null) && (space.GetUnit() is Enemy))
			{
				(space.GetUnit() as Enemy).Attack(player);
			}
		}
	}

	//but not on player, cause he does his things on end turn
	private void AttackAlly()
	{
		// Each Ally that is not the Player is attacked by every adjacent Enemy; AttackPlayer
		// handles the player.
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				if ((board[i, j].GetUnit() is Ally) && !(board[i, j].GetUnit() is Player))
				{
					Ally ally = (Ally)board[i, j].GetUnit();
					List<Space> neighbors = GetSpace(i, j).GetNeighbors();
					foreach (Space n in neighbors)
					{

						if ((n.GetUnit() != null) && (n.GetUnit() is Enemy))
						{
							(n.GetUnit() as Enemy).Attack(ally);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Calls HitCheck on every Ally on the board; EndTurn runs this after both attack passes.
	/// </summary>
	private void HitCheck()
	{
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				if (board[i, j].GetUnit() is Ally)
				{
					(board[i, j].GetUnit() as Ally).HitCheck();
				}
			}
		}
	}

	/// <summary>
	/// Calls ResetMomentum on every Ally; EndTurn runs this right after HitCheck.
	/// </summary>
	private void ResetMomentum()
	{
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				if (board[i, j].GetUnit() is Ally)
				{
					(board[i, j].GetUnit() as Ally).ResetMomentum();
				}
			}
		}
	}
	/// <summary>
	/// Coroutine that waits delay seconds, then loads the scene with the given build index.
	/// </summary>
	IEnumerator LoadLevelAfterDelay(int scene, float delay)
    {
        // Wait for the specified amount of time
        yield return new WaitForSeconds(delay);

        // Load the next scene
        //need this delay because otherwise player die animation bug out
        SceneManager.LoadScene(scene);
    }
	//game over
	public void GameOver()
	{
		// Turn and clear count are stored on GrandController, where GameOverController reads them.
		grandController.SetTurn(turn);
		grandController.SetClear(player.bullets);
		
		if(grandController.GetAudioSetting() == 1){
			bgm2.Stop();
		}
		
		//pass number to grand controller	
		//to prevent instant freeze up delaying thing and see animation
		StartCoroutine(LoadLevelAfterDelay(4, 0.5f));
	}
			
			

		//button stuff
		//restart, menu, quit
		
	public void MoveButtonPressed()
	{
		//need this part otherwise skill show is unnecessarily toggled
		if (!helpPanel.activeSelf)
		{
			SkillButtonPressed("M");
		}
	}
	
	
	/// <summary>
	/// When the help panel is open, Q, W and E show that skill's description and mark the button
	/// red instead of selecting the skill. The repaint comes after ShowSkillDescription.
	/// </summary>
	public void QButtonPressed()
	{
		if (!helpPanel.activeSelf)
		{
			SkillButtonPressed("Q");
		}
		else
		{
			ShowSkillDescription("Q");
			//not sure why but paint colors don't work before show skill description
			PaintButtonsYellow();
			skillButtons[1].GetComponent<Image>().color = Color.red;
		}
		
			
	}
	
	public void WButtonPressed()
	{
		if (!helpPanel.activeSelf)
		{
			SkillButtonPressed("W");
		}
		else
		{
			ShowSkillDescription("W");
			//not sure why but paint colors don't work before show skill description
			PaintButtonsYellow();
			skillButtons[2].GetComponent<Image>().color = Color.red;
		}
		
	}
	
	public void EButtonPressed()
	{
		if (!helpPanel.activeSelf)
		{
			SkillButtonPressed("E");
		}
		else
		{
			ShowSkillDescription("E");
			//not sure why but paint colors don't work before show skill description
			PaintButtonsYellow();
			skillButtons[3].GetComponent<Image>().color = Color.red;
		}
	}

	/// <summary>
	/// Selects key as the active skill and drops any earlier preview and target. A skill without a
	/// parameter is used at once with -1, -1 when confirmation is off, or previewed with the
	/// confirm button shown when it is on. A skill with a parameter only renders and waits for
	/// ClickEvent.
	/// </summary>
	private void SkillButtonPressed(string key)
	{
		UnHighLightAll();

		player.ButtonPress(key);

		activeSkill = key;

		activeSpace = null;
		activeConfirm = false;
		//if it doesn't need a parameter, no need to click
		if (!player.skills[key].hasParameter)
		{
			//no confirm setting needed
			if(confirmSetting == 0)
			{
				ButtonPressSoundEffect(key);
				player.UseSkill(key, -1, -1);

				activeSkill = null;

				//directly use the skill; this part is mostly for clear and shift
				Render();
				if (endTurnSetting == 1)
				{
					EndTurn();
				}
			}
			else
			{
				activeConfirm = true;
				List<Vector2> positions = player.PreUseSkill(key,-1,-1);
				HighLightRender(positions);
				Render();
			}
			

		}
		else
		{
			Render();
		}
	}

	/// <summary>
	/// Plays only when the sound effect setting is 1; End Turn and any other key play nothing.
	/// </summary>
	private void ButtonPressSoundEffect(string key)
	{
		if (grandController.GetSoundEffectSetting() == 1)
		{
			//manual human might not sync with game logic
			//cause slight misplay of sound
			if (key == "M")
			{
				sound_effects[1].Play();
			}
			else if ((key == "Q") || (key == "W") || (key == "E"))
			{
				sound_effects[0].Play();
			}
		}
	}
	/// <summary>
	/// Marks each (row, column) pair as highlighted. The positions index board directly, so they
	/// must lie on the board. A null list highlights nothing.
	/// </summary>
	private void HighLightRender(List<Vector2> positions)
	{
		if (positions == null)
		{
			return;
		}
		foreach(Vector2 pos in positions)
		{
			board[(int)pos.X, (int)pos.Y].isHighLighted = true;
		}
	}

	private void UnHighLightAll()
	{
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				board[i, j].isHighLighted = false;
			}
		}
	}


	private void SetButtonInteractable(bool interactable)
	{
		foreach (GameObject skillButton in skillButtons)
		{
			skillButton.GetComponent<Button>().interactable = interactable;
		}
	}


	/// <summary>
	/// While the panel is open, all skill buttons are enabled so Q, W and E can show descriptions
	/// even after moving or during cooldown. Closing it calls Render, which restores the real
	/// button states.
	/// </summary>
	public void SwitchHelpPanel()
	{
		helpPanel.SetActive(!helpPanel.activeSelf);
		if (helpPanel.activeSelf)
		{
			HelpPanelInitialize();
			SetButtonInteractable(true);
		}
		else
		{
			Render();
		}
	}

	/// <summary>
	/// Clears the texts and images, then shows the translated passive if the player has one,
	/// followed by the usage hint.
	/// </summary>
	private void HelpPanelInitialize()
	{
		helpPanelText.text = "";
		specialText.text = "";

		SpecialImageInitialize();

		if(player.passive != null){
			helpPanelText.text += grandController.Translate("Passive") + ": "
				 + grandController.Translate(player.passive) + "\n\n";
		}
		helpPanelText.text 
			+= grandController.Translate("Click on skill buttons below to show details");

		PaintButtonsYellow();
	}

	/// <summary>
	/// The title comes from the skill's name through Underscore2Cap, followed by the translated
	/// description and the maximum cooldown. The player then fills in its own extra text and
	/// images.
	/// </summary>
	private void ShowSkillDescription(string key)
	{
		helpPanelText.text = "";
		specialText.text = "";

		SpecialImageInitialize();

		Player.SkillInfo skill = player.skills[key];

		helpPanelText.text 
			+= grandController.Translate(Underscore2Cap(skill.name)) + "\n\n";
		helpPanelText.text 
			+= grandController.Translate(skill.description) + " cd: " + skill.maxCooldown;
		//description of specific character bonus description
		player.ShowSpecialSkillInfo(key, specialText);

		//description of specific character bonus image
		player.ShowSpecialSkillImage(key, specialSkilImages);
	}

	/// <summary>
	/// Needs a sprites entry named transparent, or the lookup throws.
	/// </summary>
	private void SpecialImageInitialize()
	{
		foreach (Image image in specialSkilImages)
		{
			image.sprite = sprites["transparent"];
		}
	}

	/// <summary>
	/// Turns an underscore name into a title. The first word is always capitalised, and later words
	/// are too unless they are one of the listed short words. For example, the_end becomes The End
	/// and fall_of_the_moon becomes Fall of the Moon. Each segment must be non-empty, since its
	/// first character is read.
	/// </summary>
	private string Underscore2Cap(string text){
		string newText = "";
		string[] texts = text.Split('_');
		if (texts.Length >= 1){
			texts[0] = texts[0][0].ToString().ToUpper() + texts[0].Substring(1);
		}
		string[] capitalExceptions = { "a", "the", "in", "of", "on", "and" };
		foreach (string s in texts){
			if (capitalExceptions.Contains(s))
            {
				newText += s;
            }
			else
            {
				newText += s[0].ToString().ToUpper() + s.Substring(1);
			}
			newText += " ";
		}
		// Drops the space added after the last word.
		newText = newText.Substring(0, newText.Length - 1);
		return newText;
	}

	public void Restart()
	{
		SceneManager.LoadScene(3);
	}
	
	//back to the story start
	public void Quit()
	{
		// Restores GrandController's music before going back to scene 2.
		if(grandController.GetAudioSetting() == 1){
			bgm2.Stop();
			grandController.bgm.Play();
		}
		SceneManager.LoadScene(2);
	}
	
	
	/// <summary>
	/// Bounds-checked access that returns null for any row or column outside 0 to 6.
	/// </summary>
	public Space GetSpace(int row, int column)
	{
		if (row >= 0 && row < 7 && column >= 0 && column < 7)
		{
			return board[row, column];
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Grid distance counted along rows and columns, for example (1,2) to (4,0) is 3 + 2 = 5.
	/// </summary>
	public int Distance(Vector2 pos1, Vector2 pos2)
	{
		return (int)Math.Round(Math.Abs(pos1.X - pos2.X) + Math.Abs(pos1.Y - pos2.Y));
	}

	/// <summary>
	/// Straight-line distance rounded to the nearest int. For example, (0,0) to (1,1) is 1.41,
	/// giving 1, and (0,0) to (2,1) is 2.24, giving 2.
	/// </summary>
	public int ContinuousDistance(Vector2 pos1, Vector2 pos2)
	{
		return (int)Math.Round(Math.Sqrt(Math.Pow(pos1.X - pos2.X, 2) + Math.Pow(pos1.Y - pos2.Y, 2)));
	}

	/// <summary>
	/// Returns the cells from origin outward to the board edge in the named direction, origin
	/// excluded, nearest first. Up lowers the row and left lowers the column. A diagonal stops when
	/// either index leaves the board, so up right from (1,5) gives only (0,6). An unknown direction
	/// returns an empty list.
	/// </summary>
	public List<Space> GetLine(Space origin, string direction)
	{
		List<Space> line = new List<Space>();
		int row = (int)origin.GetPosition().X, column = (int)origin.GetPosition().Y;
		//left
		if (direction == "left")
		{
			for (int j = column - 1; j >= 0; j--)
			{
				line.Add(board[row, j]);
			}
		}
		//right
		else if (direction == "right")
		{
			for (int j = column + 1; j < 7; j++)
			{
				line.Add(board[row, j]);
			}
		}
		//up
		else if (direction == "up")
		{
			for (int i = row - 1; i >= 0; i--)
			{
				line.Add(board[i, column]);
			}
		}
		//down
		else if (direction == "down")
		{
			for (int i = row + 1; i < 7; i++)
			{
				line.Add(board[i, column]);
			}
		}
		//up left
		else if (direction == "up left")
		{
			int j = column - 1;
			for (int i = row - 1; i >= 0; i--)
			{
				if (j < 0)
				{
					break;
				}
				else
				{
					line.Add(board[i, j]);
					j--;
				}
			}
		}
		//up right
		else if (direction == "up right")
		{
			int j = column + 1;
			for (int i = row - 1; i >= 0; i--)
			{
				if (j >= 7)
				{
					break;
				}
				else
				{
					line.Add(board[i, j]);
					j++;
				}
			}
		}
		//down left
		else if (direction == "down left")
		{
			int j = column - 1;
			for (int i = row + 1; i < 7; i++)
			{
				if (j < 0)
				{
					break;
				}
				else
				{
					line.Add(board[i, j]);
					j--;
				}
			}
		}
		//down right
		else if (direction == "down right")
		{
			int j = column + 1;
			for (int i = row + 1; i < 7; i++)
			{
				if (j >= 7)
				{
					break;
				}
				else
				{
					line.Add(board[i, j]);
					j++;
				}
			}
		}

		return line;
	}



	/// <summary>
	/// True only when both lists have the same length and the same truncated coordinates in the
	/// same order, so the same cells in another order count as different.
	/// </summary>
	private bool ListVector2Equal(List<Vector2> list1, List<Vector2> list2)
	{
		if(list1.Count != list2.Count)
		{
			return false;
		}

		for(int i = 0; i < list1.Count; i++)
		{
			Debug.Log(list1[i]);
			Debug.Log(list2[i]);
			if ((int)list1[i].X != (int)list2[i].X
				||
				(int)list1[i].Y != (int)list2[i].Y)
			{
				return false;
			}
		}

		Debug.Log("test passed");
		return true;
	}
}
