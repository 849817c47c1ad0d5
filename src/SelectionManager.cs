/*
 * Runs the character-selection menu while out of a race. It scrolls a loop of scenery blocks
 * toward negative z and makes each player's selection model drift forward and back along z,
 * holding the focused one forward. Start must call initBlocks and initPlayers before reset,
 * because reset places the chosen block list and resets the per-player move records those calls
 * create. Left/right input and the click-to-play event go through focusOnPlayer and selectToPlay.
 * The race start hides the models, and the race end restores them and announces the same focus
 * again. Each fixed step runs three passes over the models: choose new moves, ease positions, stop
 * arrivals.
 */
using UnityEngine;
using System.Collections.Generic;

/*************************************************
 * Menu manager
 * ***********************************************/

public class SelectionManager : MonoBehaviour
{
    /// <summary>
    /// Movement record for one selection model, indexed like CoreConfig.Instance.players.
    /// isMovingForward keeps the last direction after arrival, so the next move chosen goes the
    /// other way.
    /// </summary>
    private sealed class PlayerMoves
    {

        public bool isMoving;
        public bool isMovingForward;

        public Vector3 targetPos;
        public float targetSpeed;
        /// <summary>
        /// speed is the current easing rate used as the Lerp factor per second; updateSpeed moves
        /// it toward targetSpeed.
        /// </summary>
        public float speed;

        public PlayerMoves()
        {
            Reset();
        }

        public void Reset()
        {
            isMoving = false;
            isMovingForward = true;
            targetPos = Vector3.zero;
            targetSpeed = 0;
            speed = 0;
        }
    }

	private List<PlayerMoves> playersMoves;
	private int focusedPlayer;
	/// <summary>
	/// Time.time of the last focus change. The focused model waits 0.5 seconds after it before
	/// starting a move.
	/// </summary>
	private float focusedTime;

	public GameObject selectionScenaryLand;
	public List<GameObject> selectionBlocksLand;
	public GameObject selectionScenaryAir;
	public List<GameObject> selectionBlocksAir;

	private List<GameObject> selectionBlocks;
	/// <summary>
	/// Blocks are laid this many units apart starting at blockMinZ, so blockMaxZ - blockMinZ is the
	/// full length of the loop.
	/// </summary>
	private float blockLength = 100;
	private float blockLowDist = -0.05f;
	private float blockMinZ;
	private float blockMaxZ;

	/// <summary>
	/// While true, left/right input no longer changes focus.
	/// </summary>
	private bool selectedToPlay;
	

	private void Start() {
		initBlocks ();
		initPlayers();

		reset ();

		focusOnPlayer (0);
	}

	/// <summary>
	/// Scenery and models only move while GameplayData.Offgame is true.
	/// </summary>
	private void FixedUpdate() {
		if(GameplayData.Offgame) {
			updateBlocks();
			updatePlayers();
		}
	}

    private void OnEnable()
    {
        addListeners();
    }

    private void OnDisable()
    {
        removeListeners();
    }


    #region Listeners Management
    private void addListeners()
    {
        EventManager.StartRace += startRaceHandler;
        EventManager.EndRace += endRunningHandler;

        EventManager.SelectionInputKey += selectionInputKeyHandler;
        EventManager.ClickToPlay += clickToPlayHandler;
    }

    private void removeListeners()
    {
        EventManager.StartRace -= startRaceHandler;
        EventManager.EndRace -= endRunningHandler;

        EventManager.SelectionInputKey -= selectionInputKeyHandler;
        EventManager.ClickToPlay -= clickToPlayHandler;
    }
    #endregion


    private void reset() {
		selectedToPlay = false;
		enableSelectionPlayers();
		setBlocksIniPos();
		setPlayersIniPos();
	}

	private void startRaceHandler(object sender, System.EventArgs e) {
		disableSelectionPlayers();
	}

	private void endRunningHandler(object sender, System.EventArgs e) {

		reset();
		// Raising the focus event again for the same index lets listeners show the player chosen
		// before the race, and logs the screen again.
		focusOnPlayer(focusedPlayer);
	}

	private void selectionInputKeyHandler(object sender, SelectionInputKeyEventArgs e) {

		if(!selectedToPlay) {

			if(e.InputAction == InputAction.Left) {

				focusOnPlayer(focusedPlayer - 1);

			} else if(e.InputAction == InputAction.Right) {

				focusOnPlayer(focusedPlayer + 1);
			}
		}
	}

	private void focusOnPlayer(int playerInd) {

		// Out-of-range indices are ignored, so pressing left on the first player or right on the
		// last leaves focus unchanged.
		if(playerInd >= 0 && playerInd < playersMoves.Count) {

			focusedPlayer = playerInd;
			focusedTime = Time.time;

			// The screen name uses the one-based index padded to two digits: index 0 gives
			// "MainMenu_Player01", index 9 gives "MainMenu_Player10".
			AlleTro.Bridge.logScreenGoogleAnalytics("MainMenu_Player" + (focusedPlayer + 1 < 10 ? "0" : "") + (focusedPlayer + 1));

			EventManager.OnFocusPlayer(focusedPlayer);
		}
	}

	private void clickToPlayHandler(object sender, System.EventArgs e) {
		selectToPlay();
	}

	private void selectToPlay() {
		
		selectedToPlay = true;

		EventManager.OnSelectToPlay(focusedPlayer, 1.5f);

		// Sends the chosen model 30 units past its current target, with target speed 10, starting
		// from rest. selectedToPlay is set first, so input cannot move focus during this run-off.
		setMove(focusedPlayer, true, playersMoves[focusedPlayer].targetPos + new Vector3(0, 0, 30), 10, 0);
	}

	private void initBlocks() {

		if( CoreConfig.Instance.gameEnvironment == GameEnvironment.Land) {
			selectionScenaryLand.SetActive(true);
			selectionScenaryAir.SetActive(false);
			selectionBlocks = selectionBlocksLand;
		} else if(CoreConfig.Instance.gameEnvironment == GameEnvironment.Air) {
			selectionScenaryLand.SetActive(false);
			selectionScenaryAir.SetActive(true);
			selectionBlocks = selectionBlocksAir;
		}


		// Example: with 5 blocks, blockMinZ is -300 and blockMaxZ is 200.
		blockMinZ = -3 * blockLength;
		blockMaxZ = blockMinZ + selectionBlocks.Count * blockLength;
	}

	private void setBlocksIniPos() {

		float iniPos = blockMinZ;

		for(int i = 0; i < selectionBlocks.Count; i++) {

			selectionBlocks[i].transform.localPosition = new Vector3(0, blockLowDist, iniPos);
			iniPos += blockLength;
		}
	}

	private void updateBlocks() {

		for(int i = 0; i < selectionBlocks.Count; i++) {

			// Blocks scroll at 20 units per second. A block that passes blockMinZ jumps ahead by
			// the loop length (with 5 blocks, from -300.4 to 199.6), so the strip repeats without
			// a gap.
			selectionBlocks[i].transform.localPosition -= new Vector3(0, 0, 20 * Time.fixedDeltaTime);

			if(selectionBlocks[i].transform.localPosition.z < blockMinZ) {
				selectionBlocks[i].transform.localPosition += new Vector3(0, 0, blockMaxZ - blockMinZ);
			}
		}
	}



	private void enableSelectionPlayers() {
		for(int i = 0; i < CoreConfig.Instance.players.Count; i++) {

			CoreConfig.Instance.players[i].playerSelection.SetActive(true);
		}
	}

	private void disableSelectionPlayers() {
		for(int i = 0; i < CoreConfig.Instance.players.Count; i++) {
			
			CoreConfig.Instance.players[i].playerSelection.SetActive(false);
		}
	}

	private void initPlayers() {
		// Must run before setPlayersIniPos, which indexes this list with the same player indices.
		playersMoves = new List<PlayerMoves>(CoreConfig.Instance.players.Count);
		
		for(int i = 0; i < CoreConfig.Instance.players.Count; i++) {
			playersMoves.Add(new PlayerMoves());
		}
	}

	private void setPlayersIniPos() {
		for(int i = 0; i < CoreConfig.Instance.players.Count; i++) {
			CoreConfig.Instance.players[i].playerSelection.transform.position = CoreConfig.Instance.players[i].iniSelectionPosition;
			CoreConfig.Instance.players[i].playerSelection.transform.rotation = Quaternion.identity;
			playersMoves[i].Reset();
		}
	}
	private void updatePlayers() {
		startingPlayerMoves ();
		updatePlayerMoves ();
		endingPlayerMoves ();
	}

	private void startingPlayerMoves () {

		for (int i = 0; i < playersMoves.Count; i++) {

			if (wantsToMove (i)) {
				// Each new move reverses the last direction. Forward targets are 3.5 units ahead
				// of the start position for the focused model and 8 for the others; backward moves
				// return to 0.1 behind it. Every move starts from speed 0.
				bool forward = !playersMoves [i].isMovingForward;

				setMove (i, forward, moveTo (i, forward ? (i == focusedPlayer ? 3.5f : 8) : -0.1f), moveTargetSpeed (forward), 0);
			}
		}
	}

	private void updatePlayerMoves() {
		for(int i = 0; i < playersMoves.Count; i++) {

			if(playersMoves[i].isMoving) {
				updateSpeed (i);
				Transform player = CoreConfig.Instance.players[i].playerSelection.transform;
				// The Lerp factor is speed times the fixed step, so each step covers that fraction
				// of the remaining distance: at speed 5 and a 0.02 s step, 10 percent.
				player.position = Vector3.Lerp(player.position, playersMoves[i].targetPos, playersMoves[i].speed * Time.fixedDeltaTime);
			}
		}
	}

	private void endingPlayerMoves() {
		for(int i = 0; i < playersMoves.Count; i++) {
			
			if(playersMoves[i].isMoving) {
				if(reachedDestiny(i)) {
					// A model stops once within 0.2 units of its target, and wantsToMove can then
					// start the reverse move on the next step.
					playersMoves[i].isMoving = false;
				}
			}
		}
	}

	/// <summary>
	/// Unfocused models start a new move whenever idle, so they wander between their forward and
	/// back targets. The focused model acts only 0.5 s after focus, and then whenever it is idle or
	/// heading backward, which turns it forward again.
	/// </summary>
	private bool wantsToMove(int nPlayer) {
		return (nPlayer != focusedPlayer && !playersMoves[nPlayer].isMoving) ||
				(nPlayer == focusedPlayer && Time.time - focusedTime > 0.5f && (!playersMoves[nPlayer].isMovingForward || !playersMoves[nPlayer].isMoving));
	}

	private void setMove(int nPlayer, bool forward, Vector3 targetPos, float targetSpeed, float speed) {

		playersMoves[nPlayer].isMoving = true;
		playersMoves[nPlayer].isMovingForward = forward;
		playersMoves[nPlayer].targetPos = targetPos;
		playersMoves[nPlayer].targetSpeed = targetSpeed;
		playersMoves[nPlayer].speed = speed;
	}

	private Vector3 moveTo(int nPlayer, float dist) {
		return CoreConfig.Instance.players[nPlayer].iniSelectionPosition + new Vector3(0, 0, dist);
	}

	private float moveTargetSpeed(bool forward) {
		// Forward moves get a random target speed between 5 and 6; backward moves get 0.3, which
		// gives a slow return.
		return forward ? Random.Range(5f, 6f) : 0.3f;
	}


	private void updateSpeed(int nPlayer) {
		
		// Speed climbs 0.01 per fixed step until it reaches targetSpeed, about 500 steps from 0 to
		// 5. After that it only changes near the target: within 2 units going forward it drops
		// 0.05 per step, within 0.5 going back it drops 0.001 per step, and it never goes below
		// 0.1.
		if(playersMoves[nPlayer].speed < playersMoves[nPlayer].targetSpeed) {
			playersMoves[nPlayer].speed += 0.01f;
		} else {
			if(nearDestiny (nPlayer)) {
				
				float minSpeed = 0.1f;
				
				if(playersMoves[nPlayer].speed > minSpeed) {
					if(playersMoves[nPlayer].isMovingForward) {
						playersMoves[nPlayer].speed -= 0.05f;
					} else {
						playersMoves[nPlayer].speed -= 0.001f;
					}
				} else {
					playersMoves[nPlayer].speed = minSpeed;
				}
			}
		}
	}

	private bool reachedDestiny(int nPlayer) {
		return Vector3.Distance(CoreConfig.Instance.players[nPlayer].playerSelection.transform.position, playersMoves[nPlayer].targetPos) < 0.2f;
	}

	private bool nearDestiny(int nPlayer) {
		return Vector3.Distance(CoreConfig.Instance.players[nPlayer].playerSelection.transform.position, playersMoves[nPlayer].targetPos) < (playersMoves[nPlayer].isMovingForward ? 2 : 0.5f);
	}
}
