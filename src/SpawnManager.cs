/*
 * Spawns pooled race objects ahead of the player along z and returns them to the pool once they
 * fall behind or are forced out. Objects are borrowed and returned through EventManager requests.
 * Each SpawnObj entry in spawnList carries its type, priority and next scheduled spawn position.
 * FixedUpdate runs checkSpawn, which places at most one due entry per step spawnDist ahead of the
 * player, while Update runs checkRelease over spawnedObjs. Race and tutorial events steer this:
 * death and tutorial steps set ignoreSpawn to halt regular spawning, tutorial steps place fixed
 * formations directly, and checkpoint crossings update difficulty and the
 * CheckpointIni/CheckpointEnd range in GameplayData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*************************************************
 * Spawn manager
 * ***********************************************/

public sealed class SpawnManager : MonoBehaviour {

    public List<SpawnObj> spawnList;

	/// <summary>
	/// Scratch list of the entries due in the current step; it is filled and cleared within one
	/// checkSpawn call.
	/// </summary>
	private List<SpawnObj> wantToSpawn = new List<SpawnObj>();
	/// <summary>
	/// z of the most recent spawn. checkSpawn also advances it by traffic speed each fixed step, so
	/// the gap tested in canSpawn shrinks as traffic moves.
	/// </summary>
	private float lastSpawnPos;
	
	/// <summary>
	/// When true, FixedUpdate skips checkSpawn, but tutorial steps still place objects directly.
	/// </summary>
	private bool ignoreSpawn;

	private List<PoolObj> spawnedObjs = new List<PoolObj>();
	/// <summary>
	/// Objects picked up by the player, released on the next checkRelease pass.
	/// </summary>
	private List<GameObject> forceReleaseObjs = new List<GameObject>();
	/// <summary>
	/// Released objects are parked here, far from the track, while inactive.
	/// </summary>
	private Vector3 defaultPos = new Vector3(-1000, -1000, -1000);

	/// <summary>
	/// Regular spawns are placed this many units ahead of the player's z.
	/// </summary>
	private float spawnDist = 100;
	/// <summary>
	/// Extra units added past the checkpoint entry's next spawn position when computing
	/// CheckpointEnd.
	/// </summary>
	private float checkpointEndOffset = 10;

    #region Unity Functions
    private void OnEnable()
    {
        addListeners();
    }

    private void OnDisable()
    {
        removeListeners();
    }
    #endregion


    #region Listeners Management
    private void addListeners()
    {
        EventManager.StartRace += startRaceHandler;
        EventManager.EndRace += endRaceHandler;

        EventManager.CheckpointCrossing += checkpointCrossingHandler;
        EventManager.TakeTurbo += takeTurboHandler;
        EventManager.RaceDead += raceDeadHandler;
        EventManager.SaveMe += saveMeHandler;

        // Listeners to the Tutorial
        EventManager.StartTutorialStep += startTutorialStepHandler;
        EventManager.EndTutorial += endTutorialHandler;

        EventManager.OpponentExplosion += opponentExplosionHandler;
    }

    private void removeListeners()
    {
        EventManager.StartRace -= startRaceHandler;
        EventManager.EndRace -= endRaceHandler;

        EventManager.CheckpointCrossing -= checkpointCrossingHandler;
        EventManager.TakeTurbo -= takeTurboHandler;
        EventManager.RaceDead -= raceDeadHandler;
        EventManager.SaveMe -= saveMeHandler;

        // Listeners to the Tutorial
        EventManager.StartTutorialStep -= startTutorialStepHandler;
        EventManager.EndTutorial -= endTutorialHandler;

        EventManager.OpponentExplosion -= opponentExplosionHandler;
    }
    #endregion


    #region Race Events
    private void startRaceHandler(object sender, StartRaceEventArgs e) {
		lastSpawnPos = 0;
		resetSpawnList();

		// During a tutorial the current ignoreSpawn value is kept, so a step that has halted
		// regular spawning stays in effect.
		if(!GameplayData.TutorialActive) {
			ignoreSpawn = false;
		}

		// The checkpoint range is computed one frame later by the coroutine, not here in the
		// handler.
		StartCoroutine(initCheckpointDistance());
	}

	private void endRaceHandler(object sender, System.EventArgs e) {
		releaseAll();
	}

	private void endTutorialHandler(object sender, System.EventArgs e) {
		updateCheckpointDistance();
	}
	#endregion



	#region Tutorial Events
	private void startTutorialStepHandler(object sender, StartTutorialStepEventArgs e) {

		// Each of these steps halts regular spawning and places opponents spawnDist ahead in fixed
		// lanes, 25 units further for Backward direction. Every spawn call also moves lastSpawnPos
		// to the placed z.
		if(e.Step == Tutorial.TutorialStep.Overtake) {

			startIgnoreSpawn();

			if(CoreConfig.Instance.gameDirection == GameDirection.Forward) {
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist, ref lastSpawnPos, Lane.Middle);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist, ref lastSpawnPos, Lane.MiddleRight);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist, ref lastSpawnPos, Lane.Right);
			} else if(CoreConfig.Instance.gameDirection == GameDirection.Backward) {
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 25, ref lastSpawnPos, Lane.Middle);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 25, ref lastSpawnPos, Lane.MiddleRight);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 25, ref lastSpawnPos, Lane.Right);
			} else if(CoreConfig.Instance.gameDirection == GameDirection.Static) {
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist, ref lastSpawnPos, Lane.Middle);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist, ref lastSpawnPos, Lane.MiddleRight);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist, ref lastSpawnPos, Lane.Right);
			}
		} else if(e.Step == Tutorial.TutorialStep.Right) {

			startIgnoreSpawn();

			if(CoreConfig.Instance.gameDirection == GameDirection.Forward) {
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist, ref lastSpawnPos, Lane.MiddleLeft);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist, ref lastSpawnPos, Lane.Left);
			} else if(CoreConfig.Instance.gameDirection == GameDirection.Backward) {
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 25, ref lastSpawnPos, Lane.MiddleLeft);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 25, ref lastSpawnPos, Lane.Left);
			} else if(CoreConfig.Instance.gameDirection == GameDirection.Static) {
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist, ref lastSpawnPos, Lane.MiddleLeft);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist, ref lastSpawnPos, Lane.Left);
			}
		} else if(e.Step == Tutorial.TutorialStep.SlipStream1) {

			startIgnoreSpawn();

			if(CoreConfig.Instance.gameDirection == GameDirection.Forward) {
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist, ref lastSpawnPos, Lane.Middle);
			} else if(CoreConfig.Instance.gameDirection == GameDirection.Backward) {
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 25, ref lastSpawnPos, Lane.Middle);
			} else if(CoreConfig.Instance.gameDirection == GameDirection.Static) {
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist, ref lastSpawnPos, Lane.Middle);
			}
		} else if(e.Step == Tutorial.TutorialStep.SlipStream2) {

			startIgnoreSpawn();

			if(CoreConfig.Instance.gameDirection == GameDirection.Forward) {
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist, ref lastSpawnPos, Lane.MiddleLeft);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist, ref lastSpawnPos, Lane.MiddleRight);
			} else if(CoreConfig.Instance.gameDirection == GameDirection.Backward) {
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 25, ref lastSpawnPos, Lane.MiddleLeft);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 25, ref lastSpawnPos, Lane.MiddleRight);
			} else if(CoreConfig.Instance.gameDirection == GameDirection.Static) {
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist, ref lastSpawnPos, Lane.MiddleLeft);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist, ref lastSpawnPos, Lane.MiddleRight);
			}
		} else if(e.Step == Tutorial.TutorialStep.Turbo) {

			// The Turbo step resumes regular spawning and rebases every schedule on the player's
			// current z before placing its own objects.
			cancelIgnoreSpawn(true);

			// Three turbos 8 units apart in the lane the player is moving to, then a row of five
			// opponents 80 units further (180 for Backward). Example: with the player at z 400,
			// Forward puts turbos at 500, 508 and 516 and the row at 580.
			spawn(getSpawnObj(PoolObjType.Turbo), GameplayData.Player.transform.position.z + spawnDist, ref lastSpawnPos, GameplayData.Player.NewLane);
			spawn(getSpawnObj(PoolObjType.Turbo), GameplayData.Player.transform.position.z + spawnDist + 8, ref lastSpawnPos, GameplayData.Player.NewLane);
			spawn(getSpawnObj(PoolObjType.Turbo), GameplayData.Player.transform.position.z + spawnDist + 16, ref lastSpawnPos, GameplayData.Player.NewLane);

			if(CoreConfig.Instance.gameDirection == GameDirection.Forward) {

				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 80, ref lastSpawnPos, Lane.Left);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 80, ref lastSpawnPos, Lane.MiddleLeft);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 80, ref lastSpawnPos, Lane.Middle);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 80, ref lastSpawnPos, Lane.MiddleRight);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 80, ref lastSpawnPos, Lane.Right);

			} else if(CoreConfig.Instance.gameDirection == GameDirection.Backward) {

				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 180, ref lastSpawnPos, Lane.Left);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 180, ref lastSpawnPos, Lane.MiddleLeft);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 180, ref lastSpawnPos, Lane.Middle);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 180, ref lastSpawnPos, Lane.MiddleRight);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 180, ref lastSpawnPos, Lane.Right);
				
			} else if(CoreConfig.Instance.gameDirection == GameDirection.Static) {
				
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 80, ref lastSpawnPos, Lane.Left);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 80, ref lastSpawnPos, Lane.MiddleLeft);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 80, ref lastSpawnPos, Lane.Middle);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 80, ref lastSpawnPos, Lane.MiddleRight);
				spawn(getSpawnObj(PoolObjType.Opponent), GameplayData.Player.transform.position.z + spawnDist + 80, ref lastSpawnPos, Lane.Right);
			}
		}
	}
	#endregion

	private void checkpointCrossingHandler(object sender, System.EventArgs e) {

		// Every entry's UpdateDist is called on each crossing, and the checkpoint range then
		// restarts at the player's current z.
		updateDifficulty();
		updateCheckpointDistance();
	}

	private void updateDifficulty() {

		for(int nSpawnObj = 0; nSpawnObj < spawnList.Count; nSpawnObj++) {
			spawnList[nSpawnObj].UpdateDist();
		}
	}

	#region Item taken handler
	private void takeTurboHandler(object sender, TakeTurboEventArgs e) {
		// The object is only recorded here; checkRelease returns it on its next Update pass.
		forceReleaseObjs.Add(e.TurboObj);
	}
	#endregion

	#region Ignore spawn when tutorial
	private void startIgnoreSpawn() {
		ignoreSpawn = true;
	}

	private void cancelIgnoreSpawn(bool reset) {

		ignoreSpawn = false;

		if(reset) {
			// With reset, lastSpawnPos and each entry's schedule restart from the player's current
			// z. saveMeHandler passes false and keeps the old schedule.
			initAfterIgnore();
		}
	}
	#endregion

	#region Util Functions
	/// <summary>
	/// Returns the first entry of the given type in spawnList order, or null if there is none.
	/// </summary>
	private SpawnObj getSpawnObj(PoolObjType type) {

        for (int nSpawnObj = 0; nSpawnObj < spawnList.Count; nSpawnObj++)
        {

            if (spawnList[nSpawnObj].type == type)
            {
                return spawnList[nSpawnObj];
            }
        }

        return null;
    }

	/// <summary>
	/// Waits one frame, then sets the checkpoint range from the player's z at that time.
	/// </summary>
	private IEnumerator initCheckpointDistance() {
		yield return 0;
		updateCheckpointDistance();
	}

	private void updateCheckpointDistance() {
		GameplayData.CheckpointIni = GameplayData.Player.transform.position.z;
		GameplayData.CheckpointEnd = getCheckpointEnd();
	}

	private float getCheckpointEnd() {

        for (int nSpawnObj = 0; nSpawnObj < spawnList.Count; nSpawnObj++)
        {
            if (spawnList[nSpawnObj].type == PoolObjType.Checkpoint)
            {
                // Example: if the checkpoint entry's NextSpawnPos is 900, CheckpointEnd is 900 +
                // 100 + 10 = 1010. It is 0 when spawnList holds no checkpoint entry.
                return spawnList[nSpawnObj].NextSpawnPos + spawnDist + checkpointEndOffset;
            }
        }

        return 0;
    }

	private void initAfterIgnore() {
		lastSpawnPos = GameplayData.Player.transform.position.z;
		for(int nSpawnObj = 0; nSpawnObj < spawnList.Count; nSpawnObj++) {
			spawnList[nSpawnObj].InitAfterIgnore(GameplayData.Player.transform.position.z);

			// During a tutorial the checkpoint entry's schedule is advanced once more after the
			// rebase.
			if(spawnList[nSpawnObj].type == PoolObjType.Checkpoint && GameplayData.TutorialActive) {
				spawnList[nSpawnObj].UpdateNextSpawn();
			}
		}
	}
	#endregion

	#region Checks spawn
	private void FixedUpdate() {
		
		// Regular spawning only runs while playing, unpaused and not halted by ignoreSpawn.
		if(GameplayData.Playing && !GameplayData.Pause && !ignoreSpawn) {
			checkSpawn();
		}
	}

	private void checkSpawn() {

		float spawnPos = GameplayData.Player.transform.position.z + spawnDist;

		// Inside FixedUpdate, Time.deltaTime returns the fixed step, so lastSpawnPos advances by
		// SpeedIniTraffic per simulated second.
		lastSpawnPos += GameplayData.SpeedIniTraffic * Time.deltaTime;

		// Example: a player at z 500 gives spawnPos 600. With lastSpawnPos at 585 the gap is 15,
		// too small normally (it must exceed 20) but enough during an active turbo that is not
		// ending (it must exceed 8).
		if (canSpawn(spawnPos)) {
            for (int nSpawnObj = 0; nSpawnObj < spawnList.Count; nSpawnObj++)
            {
                SpawnObj spawnObj = spawnList[nSpawnObj];

                // An entry is due once the player has passed its NextSpawnPos. While turbo is
                // active and not ending, opponents are due on every step. While turbo is on, a due
                // turbo entry only has its schedule advanced and is not spawned here.
                bool wantSpawn = GameplayData.Player.transform.position.z > spawnObj.NextSpawnPos;
                bool wantSpawnForceObstacle = GameplayData.IsTurboEnabled && !GameplayData.IsTurboEnding && spawnObj.type == PoolObjType.Opponent;
                bool cancelSpawn = GameplayData.IsTurboEnabled && spawnObj.type == PoolObjType.Turbo;

                if (wantSpawn || wantSpawnForceObstacle)
                {
                    if (cancelSpawn)
                    {
						spawnObj.UpdateNextSpawn();
                    }
                    else
                    {
						wantToSpawn.Add(spawnObj);
                    }
                }
            }

			if (wantToSpawn.Count > 0) {
				SpawnObj spawnObj = null;
				int wantingPriority = -1;

                // The highest Priority wins. The comparison is strict, so on a tie the entry
                // earlier in spawnList wins. Only one object spawns per step; the other due
                // entries stay due for later steps.
                for (int nWantSpawn = 0; nWantSpawn < wantToSpawn.Count; nWantSpawn++)
                {
                    SpawnObj wantSpawnObj = wantToSpawn[nWantSpawn];

                    if (wantSpawnObj.Priority > wantingPriority)
                    {
                        wantingPriority = wantSpawnObj.Priority;
                        spawnObj = wantSpawnObj;
                    }
                }

                if (spawnObj.type == PoolObjType.Checkpoint) {
                    // Checkpoints always go to the middle lane; other types take the lane the pool
                    // reports.
                    spawn(spawnObj, spawnPos, ref lastSpawnPos, Lane.Middle);
                } else {
                    spawn(spawnObj, spawnPos, ref lastSpawnPos, null);
                }

                wantToSpawn.Clear();
			}
		}
	}

	/// <summary>
	/// Takes a free object of the entry's type from the pool and places it at spawnPos in the
	/// chosen lane. It then activates the object, announces it by type and tracks it for release.
	/// If the pool offers none, nothing changes and the entry stays due. Callers in this class
	/// always pass the lastSpawnPos field as the ref argument.
	/// </summary>
	private bool spawn(SpawnObj spawnObj, float spawnPos, ref float lastSpawnPos, Lane forceSpawnLane = null) {

		PoolObj pobj = null;

		pobj = onAskForFreeObj(spawnObj.type);

		if(pobj != null) {
			Lane lane = onSpawnFreeObj(pobj);

			if(forceSpawnLane != null) {
				lane = forceSpawnLane;
			}
			
			pobj.Obj.transform.position = new Vector3(lane.Pos, 0, spawnPos);
			pobj.Obj.transform.rotation = Quaternion.identity;


			pobj.Obj.SetActive(true);

			bool wantSpawnForceObstacle = GameplayData.IsTurboEnabled && !GameplayData.IsTurboEnding && spawnObj.type == PoolObjType.Opponent;

			// Forced opponent spawns during turbo leave the entry's schedule untouched, so its
			// regular timing is unchanged after turbo.
			if(!wantSpawnForceObstacle) {
				// Update spawnObj next spawn
				spawnObj.UpdateNextSpawn(GameplayData.Player.transform.position.z);
			}

			if (spawnObj.type == PoolObjType.Opponent) {
				EventManager.OnSpawnOpponent(lane);
            } else if (spawnObj.type == PoolObjType.Turbo) {
				EventManager.OnSpawnItem();
            } else if (spawnObj.type == PoolObjType.Checkpoint) {
				EventManager.OnSpawnCheckpoint(spawnPos);
            }


			spawnedObjs.Add(pobj);

			lastSpawnPos = spawnPos;

			return true;
		}
		return false;
	}

    private PoolObj onAskForFreeObj(PoolObjType type)
    {
        AskForFreeObjEventArgs askForFreeObjArgs = EventManager.OnAskForFreeObj(type);

        // A null reply to the request means no object is offered.
        return (askForFreeObjArgs != null) ? askForFreeObjArgs.Obj : null;
    }

    private Lane onSpawnFreeObj(PoolObj pobj)
    {
        SpawnFreeObjEventArgs spawnFreeObjArgs = EventManager.OnSpawnFreeObj(pobj);

        // With no reply, the object defaults to the middle lane.
        return (spawnFreeObjArgs != null) ? spawnFreeObjArgs.LaneIni : Lane.Middle;
    }

	private bool canSpawn(float spawnPos) {

		if(GameplayData.IsTurboEnabled && !GameplayData.IsTurboEnding) {
			return spawnPos - lastSpawnPos > 8;
		} else {
			return spawnPos - lastSpawnPos > 20;
		}
	}
	#endregion

	private void resetSpawnList() {
        for (int nSpawnObj = 0; nSpawnObj < spawnList.Count; nSpawnObj++)
        {
            spawnList[nSpawnObj].Reset();
        }
	}

	#region Checks release
	private void Update() {
		if(GameplayData.Playing && !GameplayData.Pause) {
			checkRelease();
		}
	}

	private void checkRelease() {
		// An object is released once the player is more than 25 units past it, when the player has
		// picked it up, or when it is a turbo while turbo is active.
		if(spawnedObjs.Count > 0) {

            for (int nPObj = 0; nPObj < spawnedObjs.Count; nPObj++)
            {
                PoolObj pobj = spawnedObjs[nPObj];

                bool wantsRelease = GameplayData.Player.transform.position.z - pobj.Obj.transform.position.z > 25;
                bool forceRelease = forceReleaseObjs.Contains(pobj.Obj);
                bool forceTurboRelease = GameplayData.IsTurboEnabled && pobj.Type == PoolObjType.Turbo;

                if (wantsRelease || forceRelease || forceTurboRelease)
                {
                    release(pobj);
                    removeReleasedObj(pobj);
                }
            }
		}
	}
	
	private void release(PoolObj pobj) {
		onRelease(pobj);
		// The pool is notified before the object is parked and deactivated.
		pobj.Obj.transform.position = defaultPos;
		pobj.Obj.SetActive(false);
	}
	
	private void removeReleasedObj(PoolObj pobj) {
		spawnedObjs.Remove(pobj);

		if(forceReleaseObjs.Contains(pobj.Obj)) {
			forceReleaseObjs.Remove(pobj.Obj);
		}
	}

	private void onRelease(PoolObj pobj) {
		EventManager.OnReleaseObj(pobj);
	}

	private void releaseAll() {

		if(spawnedObjs.Count > 0) {

			// Objects are released first and both lists are cleared after the loop, so spawnedObjs
			// is not changed while it is walked.
			for(int nPObj = 0; nPObj < spawnedObjs.Count; nPObj++) {
				release(spawnedObjs[nPObj]);
			}

			spawnedObjs.Clear();
			forceReleaseObjs.Clear();
		}
	}

	private void releaseSaveMe() {

		if(spawnedObjs.Count > 0) {

            // Targets are collected first, so removing them from spawnedObjs does not disturb this
            // loop.
            List<PoolObj> spawnedObjsToRelease = new List<PoolObj>();

            // Only checkpoints will not be released
            for (int i = 0; i < spawnedObjs.Count; i++)
            {
                if (spawnedObjs[i].Type != PoolObjType.Checkpoint)
                {
                    spawnedObjsToRelease.Add(spawnedObjs[i]);
                }
            }

            for (int j = 0; j < spawnedObjsToRelease.Count; j++)
            {
                release(spawnedObjsToRelease[j]);
                removeReleasedObj(spawnedObjsToRelease[j]);
            }
		}
	}

    private void opponentExplosionHandler(object sender, OpponentExplosionEventArgs e)
    {
        // Only the instance ID is passed on; the coroutine matches it against the tracked objects
        // after the delay.
        StartCoroutine(releaseExplodedOpponent(e.MyTransform.gameObject.GetInstanceID()));
    }
	#endregion

    #region Handlers Race
    private void raceDeadHandler(object sender, RaceDeadEventArgs e) {

		// Regular spawning stays halted after death until saveMeHandler resumes it.
		startIgnoreSpawn();
	}

	private void saveMeHandler(object sender, System.EventArgs e) {

		// Resumes spawning without rebasing the schedules, then clears every tracked object except
		// checkpoints.
		cancelIgnoreSpawn(false);

		releaseSaveMe();
    }
	#endregion

    /// <summary>
    /// Releases the exploded opponent after a delay.
    /// </summary>
    private IEnumerator releaseExplodedOpponent(int explodedGameObjectID)
    {
        // Wait for the explosion end
        yield return new WaitForSeconds(1f);

        // Wait for the Obstacle controller to fade-out
        yield return new WaitForEndOfFrame();

        // If another path has already released the object before the delay ends, no match is found
        // and nothing happens.
        int i = 0;
        bool found = false;

        // Search the opponent to release
        while (i < spawnedObjs.Count && !found)
        {
            // The loop stops at the first match, so at most one object is released.
            if (spawnedObjs[i].Obj.GetInstanceID() == explodedGameObjectID)
            {
                found = true;

                // Release the opponent
                release(spawnedObjs[i]);

                // Remove the opponent
                removeReleasedObj(spawnedObjs[i]);
            }

            i++;
        }
    }
}
