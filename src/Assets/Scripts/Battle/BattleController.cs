/*
 * Runs one battle. It tracks live king-side units and demons in two dictionaries keyed by battle
 * session id, and it charges power over time that deploying a soldier spends. Demons spawn from a
 * coroutine, and gold comes from collected coins. Initialize must come first, then
 * SetKingAndGates, then StartBattle. EndBattle clears the dictionaries, stops the coroutines,
 * shows the end dialog and saves the game. After that, the battling flag keeps the other methods
 * from touching the cleared dictionaries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleController : MonoBehaviour {
	
	private BattleGUIView battleGUIView;
	
	private BattleDataModel battleDataModel;
	/// <summary>
	/// True only between StartBattle and EndBattle; deploying, spells, target lookup, death reports
	/// and gold collection all check it.
	/// </summary>
	private bool battling;
	private BattleSceneController battleSceneController;
		
	private SoldierModel demonSoldierModel;
	private float power;

	/// <summary>
	/// Live units keyed by battleSessionUniqueId; demons also holds the demon gate, and soldiers
	/// also holds the king and the king gate.
	/// </summary>
	private Dictionary<int, Soldier> demons;
	private Dictionary<int, Soldier> soldiers;

	private King king;

	private DemonGate demonGate;
	private KingGate kingGate;

	private Soldier currentEnemyHolder;
	private Soldier temporarySoldierHolder;
	private Soldier temporaryDemonHolder;

	private float goldCollectedInCurrentBattle;

	WaitForSeconds delayDemonDeployment = new WaitForSeconds(4f);
	WaitForSeconds powerChargeDelay = new WaitForSeconds(1f);

	BattleDemonDeployController demonDeployer;

	private float goldDropAmount;

	private float flyingHeight;
	
	private DemonKing demonKing;
	
	bool isDemonKingToBeDeployed = true;

	bool paused;
	/// <summary>
	/// Initialize the specified _battleSceneController.
	/// </summary>
	/// <param name="_battleSceneController">_battle scene controller.</param>
	public void Initialize (BattleSceneController _battleSceneController) {
		// Must run before SetKingAndGates, because it creates the dictionaries that method adds
		// to.
		this.battleSceneController = _battleSceneController;
		
		goldCollectedInCurrentBattle = 0f;

		soldiers = new Dictionary<int, Soldier>();
		demons = new Dictionary<int, Soldier>();
		
		// Ground height plus the view height divided by 3.5.
		flyingHeight = battleSceneController.battlefieldView.groundHeight 
			+ battleSceneController.battleCamera.viewSize.y / 3.5f;

		battleGUIView = GameObject.Find("Battle GUI").GetComponent<BattleGUIView>();
	}

	public BattleCamera GetBattleCamera() {
		return battleSceneController.battleCamera;
	}

	public float GetGroundHeight() {
		return battleSceneController.battlefieldView.groundHeight;
	}
	
	public float GetFlyingHeight() {
		// Computed fresh on each call as ground height plus a third of the view height.
		return battleSceneController.battlefieldView.groundHeight + battleSceneController.battleCamera.viewSize.y / 3f;
	}
	
	public void SetKingAndGates(King king, KingGate kingGate, DemonGate demonGate) {
		this.king = king;
		// Dictionary.Add throws if the id is already present, so each unit's session id must be
		// unique.
		this.soldiers.Add(king.battleSessionUniqueId, king);

		this.kingGate = kingGate;
		this.soldiers.Add(kingGate.battleSessionUniqueId, kingGate);

		this.demonGate = demonGate;
		this.demons.Add(demonGate.battleSessionUniqueId, demonGate);
	}
	
	public bool Paused {
		get {
			return paused;
		}
		
		set {
			// The assignment inside the condition stores the flag; a timeScale of 0 freezes scaled
			// time everywhere until unpaused.
			UnityEngine.Time.timeScale = (paused = value) ? 0 : 1;
		}
	}

	public bool Battling {
		get {
			return battling;
		}
	}

	public void StartBattle () {
		// While the tutorial is unseen, a call only shows it and marks it seen; the battle itself
		// starts on a later call.
		if (Warof2Kings.playerModel.IsTutorialShown) {
			if (Paused) {
				Paused = false;
			}
			
			battleDataModel = Warof2Kings.GetCurrentBattleDataModel();
			// Each collected coin is worth a fiftieth of the battle's gold; for example, 500 gold
			// gives 10 per coin.
			this.goldDropAmount = battleDataModel.GetGold() / 50;

			battling = true;
			StartCoroutine(CR_DeployDemons());
			
			power = 0f;
			StartCoroutine(CR_ChargePower());
		}
		else {
			battleGUIView.ShowTutorial(false);
			Warof2Kings.playerModel.IsTutorialShown = true;
		}
	}

	/// <summary>
	/// Gets the king.
	/// </summary>
	public King King {
		get {
			return king;
		}
	}
	
	public void UpdateKingHealthBar(float kingHealth) {
		battleGUIView.UpdateKingGateHealth(kingHealth);
	}
	
	public void BlinkKingHealthBar() {
		battleGUIView.BlinkKingHealthBar();
	}
	
	public void DeploySoldier (SoldierModel soldierModel) {
		// The cap of 17 includes the king and the king gate added by SetKingAndGates.
		if (soldiers.Count < 17) {
			if (battling && !Paused) {
				// The cost is taken before spawning, and the Power setter clamps at zero, so a
				// cost of 5 with 3 power leaves 0 and the soldier still deploys.
				this.Power = Power - soldierModel.GetPowerCost();
			
				temporarySoldierHolder = Warof2Kings.CreateSoldier(soldierModel.Id)
					.Initialize(BattleSceneController.GetBattleSessionUniqueSoldierId(), this)
					.Deploy(soldierModel);
			
				soldiers.Add(temporarySoldierHolder.battleSessionUniqueId, temporarySoldierHolder);
			}
		}
		else {
			battleGUIView.ShowTroopSizeWarning();
		}
	}
	
	public Soldier GetDemonKing() {
		return demonKing;
	}
	
	private Soldier DeployDemon (SoldierModel demonModel) {
		// Returns null once the dictionary holds 21 entries, the demon gate included.
		if (demons.Count < 21) {
			Soldier demon = Warof2Kings.CreateDemon(demonModel.Id)
				.Initialize(BattleSceneController.GetBattleSessionUniqueSoldierId(), this)
				.Deploy(demonModel);
		
			demons.Add(demon.battleSessionUniqueId, demon);
			
			return demon;
		}
		
		return null;
	}
	
	IEnumerator CR_DeployDemons() {
		int demonBatchSize = 1;
		float batchDelayDuration = 0f;
		
		float delayScale = 1.5f;
		
		// Melee battles spawn batches of 5 demons (3 when the battle id is over 30) 0.1 s apart;
		// other battles spawn one demon at a time, with a delay scale of 2.5 when the id is over
		// 1.
		if (battleDataModel.GetIsMelee()) {
			demonBatchSize = battleDataModel.GetId() > 30 ? 3 : 5;
			batchDelayDuration = .1f;
		}
		else if (battleDataModel.GetId() > 1) {
			delayScale = 2.5f;
		}

		// Example: demon delay 2 in melee battle 40 gives 2 × 3 × 1.5 = 9 s between batches.
		float delayDuration = battleDataModel.GetDemonDelay() * demonBatchSize * delayScale;
		WaitForSeconds batchDelay = new WaitForSeconds(batchDelayDuration);
		WaitForSeconds delay = new WaitForSeconds(delayDuration);

		SoldierModel[] availableDemons = battleDataModel.GetDemons();

		// i cycles through the battle's demon list, wrapping to 0 after the last entry and
		// carrying on across batches; the loop ends when battling turns false or when
		// StopAllCoroutines runs.
		for (int i=0; battling; ) {
			if (!Paused) {
				for (int batch = 0; batch < demonBatchSize; batch++) {
					DeployDemon(availableDemons[i]);
					
					i++;
					if (i == availableDemons.Length) {
						i = 0;
					}
					
					yield return batchDelay;
				}
			}
			yield return delay;
		}
	}
	
	public void InvokeSpell(SpellModel spellModel) {
		if (battling && !Paused) {
			switch (spellModel.GetId()) {
			// The fire ball also gets the camera's top y, lion and death spells get the left
			// battlefield edge, and any other spell gets only the king's front position.
			case (int) Wo2KData.SpellType.FIRE_BALL:
				(
					Warof2Kings.CreateSpell(spellModel.GetId()).Initialize(spellModel, battleSceneController.battleCamera) as FireBallSpell
				).InvokeSpell(king.GetFrontPosition(), battleSceneController.battleCamera.topMostPointY);
				break;
			case (int) Wo2KData.SpellType.LION:
				(
					Warof2Kings.CreateSpell(spellModel.GetId()).Initialize(spellModel, battleSceneController.battleCamera) as LionTrampleSpell
				).InvokeSpell(king.GetFrontPosition(), battleSceneController.battleCamera.screenBoundaries[0]);
				break;
			case (int) Wo2KData.SpellType.DEATH:
				(
					Warof2Kings.CreateSpell(spellModel.GetId()).Initialize(spellModel, battleSceneController.battleCamera) as DeathTrampleSpell
				).InvokeSpell(king.GetFrontPosition(), battleSceneController.battleCamera.screenBoundaries[0]);
				break;
			default:
				Warof2Kings.CreateSpell(spellModel.GetId()).Initialize(spellModel, battleSceneController.battleCamera).InvokeSpell(king.GetFrontPosition());
				break;
			}
		}
	}
	
	public Soldier GetTargetByBattleSessionUniqueId(int battleSessionUniqueId, bool targetIsKingSoldier) {
		// Returns null after the battle ends, since the dictionaries are set to null then, and
		// also returns null for an unknown id.
		if (battling) {
			if (targetIsKingSoldier) {
				if (soldiers.ContainsKey(battleSessionUniqueId)) {
					return soldiers[battleSessionUniqueId];
				}
				else {
					return null;
				}
			}
			else {
				if (demons.ContainsKey(battleSessionUniqueId)) {
					return demons[battleSessionUniqueId];
				}
				else {
					return null;
				}
			}
		}
		else {
			return null;
		}
	}
	
	public void ReportSoldierDead (Soldier deadSoldier) {
		// The guard matters because EndBattle nulls both dictionaries; each demon removed here
		// raises the player's kill count.
		if (battling) {
			if (deadSoldier.isKingSoldier) {
				soldiers[deadSoldier.battleSessionUniqueId] = null;
				soldiers.Remove(deadSoldier.battleSessionUniqueId);
			}
			else {
				demons[deadSoldier.battleSessionUniqueId] = null;
				demons.Remove(deadSoldier.battleSessionUniqueId);

				Warof2Kings.playerModel.EnemyKillsCount++;
			}
		}
	}

	public void DropGold(Vector3 demonPosition) {
		Warof2Kings.CreateGoldCoin().Initialize(this, battleSceneController.battlefieldView.groundHeight).Deploy(demonPosition);
	}

	public void CollectGold() {
		// Coins collected after the battle ends add nothing.
		if (Battling) {
			GoldCollectedInCurrentBattle += goldDropAmount;
		}
	}
	
	/// <summary>
	/// Ends the battle.
	/// </summary>
	/// <param name="isKingDead">Whether the battle was lost.</param>
	public void EndBattle (bool isKingDead) {
		if (battling) {
			if (isKingDead) {
				// On defeat, the remaining soldiers are killed, demons other than the gate are
				// flagged for disposal, and gold resets to 0, so the dialog reports none.
				battling = false;
				
				foreach (Soldier s in soldiers.Values) {
					if (!s.Equals(king) && !s.Equals(kingGate)) {
						s.Kill(Warof2Kings.MAX_DAMAGE_TO_KILL);
					}
				}
				foreach (Soldier d in demons.Values) {
					if(!d.Equals(demonGate)) {
						d.dispose = true;
					}
				}

				soldiers = null;
				demons = null;

				Power = 0f;
				GoldCollectedInCurrentBattle = 0f;
			}
			else {
				// In the last battle, the first victory call spawns the demon king and one more of
				// each battle demon, within the 21 cap, then returns with battling still true, so
				// a later call ends the battle.
				if (Warof2Kings.IsLastBattle() && isDemonKingToBeDeployed) {
					isDemonKingToBeDeployed = false;
					demonKing = (DemonKing) DeployDemon(Warof2Kings.GetDemonData(230));
					
					SoldierModel[] demonsToDeploy = battleDataModel.GetDemons();
					foreach (SoldierModel sm in demonsToDeploy) {
						DeployDemon(sm);
					}
					
					return;
				}

				battling = false;
				
				foreach (Soldier d in demons.Values) {
					if(!d.Equals(demonGate)) {
						d.Kill(Warof2Kings.MAX_DAMAGE_TO_KILL);
					}
				}
				
				foreach (Soldier s in soldiers.Values) {
					if (!s.Equals(king) && !s.Equals(kingGate)) {
						s.dispose = true;
					}
				}

				demons = null;
				soldiers = null;

				Power = 0f;
			}
			// Stops the demon deployment and power charging coroutines.
			StopAllCoroutines();
			
			battleSceneController.ShowBattleEndedDialog(!isKingDead, goldCollectedInCurrentBattle);
			
			Warof2Kings.SaveGame();
		}
	}
	
	IEnumerator CR_ChargePower () {
		// The rate is read once, and power rises by that amount each second while battling.
		float currentPowerChargeRate = Warof2Kings.playerModel.Get(PlayerModel.AttributeType.POWER_CHARGE_RATE);
		
		while (battling) {
			yield return powerChargeDelay;
			Power = Power + currentPowerChargeRate;
		}
	}

	/// <summary>
	/// Gets or sets the power.
	/// </summary>
	/// <value>The power.</value>
	public float Power {
		get {
			return power;
		}
		
		set {
			// Clamped at zero, and the view is updated on every set.
			power = Mathf.Max(value, 0f);
			battleSceneController.UpdatePowerView(power);
		}
	}

	/// <summary>
	/// Gets or sets the gold collected in current battle.
	/// </summary>
	/// <value>The gold collected in current battle.</value>
	public float GoldCollectedInCurrentBattle {
		get {
			return goldCollectedInCurrentBattle;
		}
		
		set {
			goldCollectedInCurrentBattle = value;
			battleSceneController.UpdateGoldView(goldCollectedInCurrentBattle);
		}
	}

	/// <summary>
	/// Gets the gold GUI position.
	/// </summary>
	/// <returns>The gold GUI position.</returns>
	public Vector3 GetGoldGUIPosition() {
		return battleSceneController.GetGoldGUIPosition();
	}
}
