using System;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Barrage.Global;
using Barrage.GameUtils.Logic;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarBump.Logic
{
	//class defining functions common to all lanes
	class Stage : IDisposable
	{
		//time to wait at launch
		private const long STAGE_START_COUNTDOWN = 3000;

		public StageState StageState
		{
			get
			{
				return this.state;
			}
		}

		public bool IsInPlayableState
		{
			get
			{
				return this.state == StageState.Playing;
			}
		}
		
		//state of the stage: started, finished, suspended
		private StageState state;

		//the timer for this lane
		private Timer stageTimer = new Timer();
		public Timer Timer
		{
			get
			{
				return this.stageTimer;
			}
		}

		//time at launch
		private long countdownStart;
		public long CountdownTimeLeft
		{
			get
			{
				// Milliseconds left before play starts; this goes negative once the countdown is
				// over. Example: countdownStart 1000 and TotalTime 2500 give 1000 + 3000 - 2500 =
				// 1500.
				return this.countdownStart + Stage.STAGE_START_COUNTDOWN - this.Timer.TotalTime;
			}
		}

		//contains all the pots
		private List<Pot> pots = new List<Pot>(PlayerIndex.Four - PlayerIndex.One + 1);
		public List<Pot> Pots
		{
			get
			{
				return this.pots;
			}
		}

		//temporary storage for friendly pots in algorithms
		private List<Pot> friendlyPotsTemp = new List<Pot>(4);

		//contains the dummy items to pick
		private List<DummyItem> dummyItems = new List<DummyItem>();
		public List<DummyItem> DummyItems
		{
			get
			{
				return this.dummyItems;
			}
		}

		//contains the current power ups on the board
		private List<PowerUp> powerUps = new List<PowerUp>(5);
		public List<PowerUp> PowerUps
		{
			get
			{
				return this.powerUps;
			}
		}

		/// <summary>
		/// Starts below zero so that IsEarthQuakeGoingOn reads false until PerformEarthquake sets a
		/// real end time.
		/// </summary>
		private long earthQuakeEnd = -2000;
		public bool IsEarthQuakeGoingOn
		{
			get
			{
				return this.earthQuakeEnd > this.Timer.TotalTime;
			}
		}

		//used in DummyItems & PowerUps spawning: list of all possibles positions to spawn powerups
		private List<int> triedRandomPositions = new List<int>(5);

		//event related to start of stage
		public delegate void StageHandler(Stage s);
		private event StageHandler onStageStart;
		public event StageHandler OnStageStart
		{
			add
			{
				this.onStageStart += value;
			}

			remove
			{
				this.onStageStart -= value;
			}
		}

		//event related to earthquake
		private event StageHandler onEarthquake;
		public event StageHandler OnEarthquake
		{
			add
			{
				this.onEarthquake += value;
			}

			remove
			{
				this.onEarthquake -= value;
			}
		}

		//event related to power ups
		public delegate void PowerUpHandler(Stage s, Pot pot, PowerUp p, PowerUpType t);
		private event PowerUpHandler onPowerUp;
		public event PowerUpHandler OnPowerUp
		{
			add
			{
				this.onPowerUp += value;
			}

			remove
			{
				this.onPowerUp -= value;
			}
		}
		public delegate void PowerUpSpawnHandler(Stage s, PowerUp p);
		private event PowerUpSpawnHandler onPowerUpSpawn;
		public event PowerUpSpawnHandler OnPowerUpSpawn
		{
			add
			{
				this.onPowerUpSpawn += value;
			}

			remove
			{
				this.onPowerUpSpawn -= value;
			}
		}
		public delegate void PowerUpRemoveHandler(Stage s, PowerUp p, bool pickedUp);
		private event PowerUpRemoveHandler onPowerUpRemove;
		public event PowerUpRemoveHandler OnPowerUpRemove
		{
			add
			{
				this.onPowerUpRemove += value;
			}

			remove
			{
				this.onPowerUpRemove -= value;
			}
		}
		/// <summary>
		/// Power-ups waiting for removal, with true when picked up. They leave powerUps only in
		/// RemovePendingEntities, so the list is never changed while it is being iterated.
		/// </summary>
		private List<KeyValuePair<PowerUp, bool>> removePendingPowerUps = new List<KeyValuePair<PowerUp, bool>>(5);

		//delegate related to power up usage
		public delegate void PotPowerHandler(Stage s, Pot p, Vector2 direction);
		private event PotPowerHandler onPotUsePower;
		public event PotPowerHandler OnPotUsePower
		{
			add
			{
				this.onPotUsePower += value;
			}

			remove
			{
				this.onPotUsePower -= value;
			}
		}

		//event related to fall of pot
		public delegate void PotHandler(Stage s, Pot p);
		private event PotHandler onPotFall;
		public event PotHandler OnPotFall
		{
			add
			{
				this.onPotFall += value;
			}

			remove
			{
				this.onPotFall -= value;
			}
		}
		//event related to lifeguard
		private event PotHandler onPotLifeguardUsed;
		public event PotHandler OnPotLifeguardUsed
		{
			add
			{
				this.onPotLifeguardUsed += value;
			}

			remove
			{
				this.onPotLifeguardUsed -= value;
			}
		}

		//event related to adding pots
		private event PotHandler onPotAdded;
		public event PotHandler OnPotAdded
		{
			add
			{
				this.onPotAdded += value;
			}

			remove
			{
				this.onPotAdded -= value;
			}
		}
		//delegate related to dummy items pickup
		public delegate void DummyItemPotHandler(Stage s, Pot p, DummyItem di);
		private event DummyItemPotHandler onDummyItemPickedUp;
		public event DummyItemPotHandler OnDummyItemPickedUp
		{
			add
			{
				this.onDummyItemPickedUp += value;
			}

			remove
			{
				this.onDummyItemPickedUp -= value;
			}
		}
		public delegate void DummyItemHandler(Stage s, DummyItem di);
		private event DummyItemHandler onDummyItemAdded;
		public event DummyItemHandler OnDummyItemAdded
		{
			add
			{
				this.onDummyItemAdded += value;
			}

			remove
			{
				this.onDummyItemAdded -= value;
			}
		}
		public delegate void DummyItemRemoveHandler(Stage s, DummyItem di, bool pickedUp);
		private event DummyItemRemoveHandler onDummyItemRemoved;
		public event DummyItemRemoveHandler OnDummyItemRemoved
		{
			add
			{
				this.onDummyItemRemoved += value;
			}

			remove
			{
				this.onDummyItemRemoved -= value;
			}
		}
		private List<KeyValuePair<DummyItem, bool>> removePendingDummies = new List<KeyValuePair<DummyItem, bool>>(5);

		//delegate related to avatar collisions
		public delegate void PotCollisionHandler(Stage s, Pot p1, Pot p2);
		private event PotCollisionHandler onPotCollision;
		public event PotCollisionHandler OnPotCollision
		{
			add
			{
				this.onPotCollision += value;
			}

			remove
			{
				this.onPotCollision -= value;
			}
		}

		//manages the fact that not all power ups are used at the same time
		private PowerUpManager powerUpManager;

		//the player that triggered an earth quake
		private Pot earthQuakeCreator;

		//last earthquake time
		private long lastEarthquake = 0;

		/// <summary>
		/// Gravity is set on the shared Engine.Physics, so it applies to every body there, not only
		/// to this stage's.
		/// </summary>
		public Stage()
		{
			//change gravity in space
			Engine.Physics.Gravity = new Vector2(0.0f, 0.0f);
		}

		//adds player on stage... power ups will be ignored during collision tests
		//because A-Powers will kill them!
		public void AddPot(Pot pot)
		{
			this.pots.Add(pot);
			// The pot joins the list even if no free spot is found below; it then stays disabled
			// and OnPotAdded is not raised.
			pot.SetStage(this);

			//disable player
			pot.Enabled = false;

			//spawn player after game has started only
			if ((this.state == StageState.Playing) || (this.state == StageState.Paused))
			{
				//choose initial position
				float randomAngle = GameMath.RandomAngle();
				// Tries spots on a circle of radius 6, stepping 0.15π (27°). It gives up after
				// passing a full turn, which takes about 14 tries.
				float tryAngle = randomAngle;
				bool spotFree;
				do
				{
					pot.SetPosition(GameMath.VectorFromAngle(tryAngle, GameGlobals.ArenaRadius));

					//avoid item collisions
					if (this.TestEntityCollision(pot, false))
					{
						//try again a bit further
						tryAngle += (float)(Math.PI * 0.15);

						if (tryAngle - randomAngle > (float)(Math.PI * 2.0))
						{
							//game is full: ignore this player...
							return;
						}

						spotFree = false;
					}
					else
					{
						spotFree = true;
					}

				}
				while (!spotFree);

				//spawn player
				pot.Enabled = true;
				pot.Die(false);

				if (this.onPotAdded != null)
				{
					this.onPotAdded(this, pot);
				}
			}
		}

		public void AddDummy(DummyItem di, Vector2 position)
		{
			// If Init fails, the dummy is released and never added, so OnDummyItemAdded is not
			// raised.
			if (di.Init(this, position))
			{
				this.dummyItems.Add(di);

				if (this.onDummyItemAdded != null)
				{
					this.onDummyItemAdded(this, di);
				}
			}
			else
			{
				di.Release();
			}
		}

		public void RemoveDummyItem(DummyItem di, bool pickedUp)
		{
			this.removePendingDummies.Add(new KeyValuePair<DummyItem, bool>(di, pickedUp));
		}

		//add power up to lane
		public void SpawnPowerUp(PowerUpType pType)
		{
			// Power-ups come from the pool. One that fails Init is released and goes straight back
			// to the pool.
			PowerUp p = Pool<PowerUp>.Fetch();

			if (p.Init(this, pType))
			{
				this.powerUps.Add(p);

				if (this.onPowerUpSpawn != null)
				{
					this.onPowerUpSpawn(this, p);
				}
			}
			else
			{
				p.Release();
				Pool<PowerUp>.Insert(p);
			}
		}

		//test collision with items
		public bool TestItemCollision(Entity entity)
		{
			foreach (Pot p in this.pots)
			{
				// AI pots are compared by geometry but never block items. Dummies and power-ups
				// only block a spot when they sit within 0.001 of the same position.
				if ((!(p is IAPot)) && (p.Geom != entity.Geom) && p.Geom.Collide(entity.Geom))
					return true;
			}

			foreach (DummyItem di in this.dummyItems)
			{
				if ((di.Geom != entity.Geom) &&
					(Vector2.Distance(di.Position, entity.Position) < 0.001f))
					return true;
			}

			foreach (PowerUp p in this.powerUps)
			{
				if ((p.Geom != entity.Geom) &&
					(Vector2.Distance(p.Position, entity.Position) < 0.001f))
					return true;
			}

			return false;
		}

		//test collision with any entity
		public bool TestEntityCollision(Entity entity, bool checkItems)
		{
			// All pots count here, AI included. With checkItems false, only pots are tested.
			foreach (Pot p in this.pots)
			{
				if ((p.Geom != entity.Geom) &&
					p.Geom.Collide(entity.Geom))
					return true;
			}

			if (!checkItems)
				return false;

			foreach (DummyItem di in this.dummyItems)
			{
				if ((di.Geom != entity.Geom) && di.Geom.Collide(entity.Geom))
					return true;
			}

			foreach (PowerUp p in this.powerUps)
			{
				if (p.Geom != entity.Geom && p.Geom.Collide(entity.Geom))
					return true;
			}

			return false;
		}

		//places current pots in the field
		public void PlacePots()
		{
			if (this.pots.Count > 0)
			{
				// The step divides by the count of all pots, but only pots with Id 4 or more use
				// angle slots. Example: 3 pots give a step of 2π/3.
				float angleStep = (float)(Math.PI * 2.0 / this.pots.Count);

				int angleIndex = 0;

				foreach (Pot pot in this.pots)
				{
					Vector2 position;
					if (pot.Id < 4)
					{
						position = GameGlobals.PlayerSpawnPosition((PlayerIndex)pot.Id);
					}
					else
					{
						//processor player position
						position = GameMath.VectorFromAngle(angleStep * (angleIndex++),
						GameGlobals.ArenaPlayerSpawnRadius);
					}

					pot.SetPosition(position);

					// Faces the pot towards the centre. This needs a position other than the
					// origin, since a zero vector cannot be normalized.
					pot.SetOrientation(-Vector2.Normalize(position));
				}
			}
		}

		public void StartGame()
		{
			this.state = StageState.Starting;
			// The countdown uses the timer's current total. StartStage later resets the timer, so
			// in-play times count from zero.
			this.countdownStart = this.stageTimer.CurrentTotalTime;
			// The manager must exist before Update reaches the Playing state, which calls it.
			this.powerUpManager = new PowerUpManager(this);
		}
		
		//stage plays
		public void StartStage()
		{
			this.state = StageState.Playing;
			// Power-up spawn times, earthquake ends and lastEarthquake are all measured from this
			// reset.
			this.stageTimer.Reset();
			this.stageTimer.Resume();

			//enables pots
			foreach (Pot p in this.Pots)
			{
				p.Enabled = true;
			}

			if (this.onStageStart != null)
			{
				this.onStageStart(this);
			}
		}
		public void Pause()
		{
			// Does nothing unless the stage is Playing, so repeated calls are harmless.
			if (this.state != StageState.Playing)
				return;

			this.stageTimer.Pause();
			this.state = StageState.Paused;

			foreach (Pot p in pots)
			{
				p.Enabled = false;
			}
		}

		public void Resume()
		{
			// Does nothing unless the stage is Paused.
			if (this.state != StageState.Paused)
				return;

			this.stageTimer.Resume();
			this.state = StageState.Playing;

			foreach (Pot p in pots)
			{
				p.Enabled = true;
			}
		}
		public bool IsPaused
		{
			get
			{
				return this.state == StageState.Paused;
			}
		}

		public bool IsFinished
		{
			get
			{
				return this.state == StageState.Finished;
			}
		}

		//main loop
		public void Update()
		{
			if (this.state != StageState.Paused)
			{
				// The timer is clocked in every state but Paused. FinishStage stops it by pausing
				// the timer itself.
				this.stageTimer.Clock();
			}
			// Removals queued during last frame's callbacks are applied before anything updates.
			this.RemovePendingEntities();
			switch (this.StageState)
			{
				// Elements update during the countdown while pots are still disabled. Paused and
				// Finished stages update nothing.
				case StageState.Starting:
					//countdown...
					if (this.CountdownTimeLeft <= 0)
					{
						this.StartStage();
					}

					this.UpdateElements();
					break;

				case StageState.Playing:
					this.UpdateElements();

					//check powerup
					this.powerUpManager.Update();
					break;
			}
		}

		//attempts to set a random but acceptable position for an item
		//use a fixed position index if needed (for power ups)
		public bool SetItemRandomPosition(Entity entity, bool useFixedPositions)
		{
			if (useFixedPositions)
			{
				//append all possibilities and attempt to spawn at each place randomly
				this.triedRandomPositions.Clear();
				// Four fixed slots at radius 3.75, at angle (2 - i)·π/2: i = 0 gives π, 1 gives
				// π/2, 2 gives 0 and 3 gives -π/2. They are tried in shuffled order, and false is
				// returned when all four are taken.
				for (int i = 0; i < 4; i++)
				{
					this.triedRandomPositions.Add(i);
				}

				//do this quickly (complexitity = 4)
				ListShuffle.Shuffle(triedRandomPositions);

				for (int i = 0; i < 4; i++)
				{
					//pops form list the random position index
					int randomIndex = this.triedRandomPositions[i];

					//setup this position
					Vector2 positionAttempt = GameMath.VectorFromAngle((float)(2 - randomIndex) * ((float)(Math.PI * 0.5)),
					GameGlobals.ArenaItemSpawnDistance);

					entity.SetPosition(positionAttempt);

					if (!this.TestItemCollision(entity))
					{
						return true;
					}
				}

				return false;
			}
			else
			{
				bool positionSet = false;
				//pure random, attempt to spawn near borders for sure.
				do
				{
					// The square root spreads positions evenly over the area of the radius-5.25
					// disc, rather than bunching them at the centre.
					float distanceFactor = (float)Math.Sqrt(GameMath.Random.NextFloat());

					Vector2 positionAttempt = GameMath.VectorFromAngle(GameMath.RandomAngle(),
						distanceFactor * GameGlobals.ArenaRandomRadius);

					// Retries until a free spot is found. There is no limit on the number of
					// tries.
					entity.SetPosition(positionAttempt);

					if (!this.TestItemCollision(entity))
					{
						return true;
					}
				}
				while (!positionSet);

				return true;
			}
		}

		public void PotFall(Pot p)
		{
			if (this.onPotFall != null)
			{
				this.onPotFall(this, p);
			}
		}

		//updates pots, movement....
		private void UpdateElements()
		{
			//update pots
			foreach (Pot p in this.pots)
			{
				p.Update();
			}

			//remove useless power ups
			foreach (PowerUp p in this.powerUps)
			{
				// A power-up is queued for removal as not picked up once it is more than 15000 ms
				// old.
				if (this.Timer.TotalTime - p.SpawnTime > GameGlobals.PowerUp_Lifespan)
				{
					this.removePendingPowerUps.Add(new KeyValuePair<PowerUp, bool>(p, false));
				}
			}

			if (this.IsInPlayableState && this.IsEarthQuakeGoingOn)
			{
				// During an earthquake, a new bump comes each 400 ms. Over the 2000 ms window that
				// makes about four more after the first.
				if (this.Timer.TimeSince(this.lastEarthquake) > GameGlobals.Earthquake_Interval)
				{
					this.lastEarthquake = this.Timer.TotalTime;

					//make avatars bump
					foreach (Pot p in this.pots)
					{
						p.ReceiveEarthquake();

						//player itself is affected, but no point for him
						if (p != this.earthQuakeCreator)
							p.SetAffectedByPowerUp(this.earthQuakeCreator);
					}
				}
			}
		}

		//pot touched the dummy item
		public void TouchedDummy(Pot p, DummyItem di)
		{
			// AI pots never pick up dummies.
			if ((p is IAPot))
			{
				return;
			}

			if (this.onDummyItemPickedUp != null)
			{
				this.onDummyItemPickedUp(this, p, di);
			}
		}

		public void PotCollision(Pot p1, Pot p2)
		{
			// Each pair is reported once, with the lower Id first. Equal Ids still pass.
			if (p1.Id > p2.Id)
			{
				return;
			}

			if (this.onPotCollision != null)
			{
				this.onPotCollision(this, p1, p2);
			}
		}

		public void PotLifeguardUsed(Pot p1)
		{
			if (this.onPotLifeguardUsed != null)
			{
				this.onPotLifeguardUsed(this, p1);
			}
		}

		//pot touched the power up
		public void GotPowerUp(PowerUp p, Pot pot)
		{
			// AI pots never pick up power-ups.
			if ((pot is IAPot))
			{
				return;
			}

			//power up is already useless or taken before the next Update... (collision thrown two times)
			if (p.Released || this.removePendingPowerUps.Contains(new KeyValuePair<PowerUp, bool>(p, true)))
				return;

			//power up is about to pop...
			this.removePendingPowerUps.Add(new KeyValuePair<PowerUp, bool>(p, true));

			//use and get new type
			PowerUpType t = p.ApplyPowerUp(pot);

			if (this.onPowerUp != null)
			{
				this.onPowerUp(this, pot, p, t);
			}
		}

		public void PotUsePower(Pot pot, Vector2 direction)
		{
			if (this.onPotUsePower != null)
			{
				this.onPotUsePower(this, pot, direction);
			}
		}

		private void RemovePendingEntities()
		{
			//remove useless power ups
			foreach (KeyValuePair<PowerUp, bool> p in this.removePendingPowerUps)
			{
				// Entries already released are skipped, so a power-up queued twice is removed and
				// pooled only once.
				if (!p.Key.Released)
				{
					if (this.onPowerUpRemove != null)
					{
						this.onPowerUpRemove(this, p.Key, p.Value);
					}

					this.powerUps.Remove(p.Key);
					p.Key.Release();
					Pool<PowerUp>.Insert(p.Key);
				}
			}

			this.removePendingPowerUps.Clear();

			//remove useless dummies
			foreach (KeyValuePair<DummyItem, bool> di in this.removePendingDummies)
			{
				if (!di.Key.Released)
				{
					if (this.onDummyItemRemoved != null)
					{
						this.onDummyItemRemoved(this, di.Key, di.Value);
					}

					this.dummyItems.Remove(di.Key);
					// Dummies are released but not returned to a pool, unlike power-ups.
					di.Key.Release();
				}
			}

			this.removePendingDummies.Clear();
		}

		//apply power ups effects to other pots
		public void PerformShockwave(Pot pot)
		{
			//make all other pots fly away
			foreach (Pot p in this.pots)
			{
				if ((!p.OnSameTeam(pot)) && p.IsAlive)
				{
					Vector2 distance = p.Position - pot.Position;
					float disLen = distance.Length();

					// Speed is Interpolate(12, 6, d / 4.5): at d = 0 the factor is 0 and at the
					// 4.5 edge it is 1. Pots overlapping the user or beyond 4.5 are stopped, yet
					// they are still marked as affected.
					if ((disLen > 0.001f) && (disLen <= GameGlobals.Shockwave_Radius))
					{
						p.Body.LinearVelocity = GameMath.VectorSetLength(distance,
							GameMath.Interpolate(GameGlobals.Shockwave_MaxImpulse, GameGlobals.Shockwave_MinImpulse,
							disLen / GameGlobals.Shockwave_Radius));
					}
					else
					{
						p.Body.LinearVelocity = Vector2.Zero;
					}

					p.SetAffectedByPowerUp(pot);
				}
			}
		}

		//increases the speed of the pot concerned
		public void PerformExtraSpeed(Pot pot)
		{
			//apply infinite speed
			foreach (Pot p in this.pots)
			{
				if (p.OnSameTeam(pot))
				{
					p.SetExtraSpeed();
				}
			}
		}

		//attract other players towards center
		public void PerformGlobalPushInward(Pot pot)
		{
			//push all other pots towards the center
			foreach (Pot p in this.pots)
			{
				if ((!p.OnSameTeam(pot)) && p.IsAlive)
				{
					Vector2 distance = p.Position;

					float disLen = distance.Length();
					// A pot at the exact centre keeps its velocity, but it is still marked as
					// affected.
					if (disLen > 0.001f)
					{
						p.Body.LinearVelocity = GameMath.VectorSetLength(-distance,
							GameGlobals.PushInward_Impulse);
					}

					p.SetAffectedByPowerUp(pot);
				}
			}
		}

		//freezes other pots on board
		public void PerformGlobalFreeze(Pot pot)
		{
			//freezes everyone with the power up
			foreach (Pot p in this.pots)
			{
				if ((!p.OnSameTeam(pot)) && p.IsAlive)
				{
					p.Freeze();
				}
			}
		}

		//increase power factor
		public void PerformFastPowerGauge(Pot pot)
		{
			//makes power generated fast for the team
			foreach (Pot p in this.pots)
			{
				if (p.OnSameTeam(pot))
				{
					p.SetFastPowerGauge();
				}
			}
		}

		//increase weight
		public void PerformSetExtraWeight(Pot pot)
		{
			foreach (Pot p in this.pots)
			{
				if (p.OnSameTeam(pot))
				{
					p.SetExtraWeight();
				}
			}
		}

		public void PerformSetLifeguard(Pot pot)
		{
			foreach (Pot p in this.pots)
			{
				if (p.OnSameTeam(pot))
				{
					p.SetLifeGuard();
				}
			}
		}

		//freezes the avatars of the pot's team
		public void PerformFreeze(Pot pot)
		{
			foreach (Pot p in this.pots)
			{
				if (p.OnSameTeam(pot))
				{
					p.Freeze();
				}
			}
		}

		//freezes other avatars on board
		public void PerformGlobalFreezePowerGauge(Pot pot)
		{
			//freezes everyone with the power up
			foreach (Pot p in this.pots)
			{
				if ((!p.OnSameTeam(pot)) && p.IsAlive)
				{
					p.FreezePowerGauge();
				}
			}
		}

		//fill power gauge
		public void PerformFillPowerGauge(Pot pot)
		{
			//make power gauge full for some people and empty for others
			foreach (Pot p in this.pots)
			{
				// Every other pot is emptied, dead ones included, since there is no IsAlive check
				// here.
				if (p.OnSameTeam(pot))
				{
					p.FillPowerGauge();
				}
				else
				{
					p.EmptyPowerGauge();
				}
			}
		}

		public void PerformEarthquake(Pot pot)
		{
			// Starts 2000 ms of shaking. Setting lastEarthquake to now puts the next bump in
			// UpdateElements at least 400 ms later. Unlike those later bumps, this first one also
			// marks the creator as affected.
			this.earthQuakeCreator = pot;

			//starts a period of earthquake
			this.earthQuakeEnd = this.Timer.TotalTime + GameGlobals.Earthquake_Duration;
			this.lastEarthquake = this.Timer.TotalTime;

			//make avatars bump
			foreach (Pot p in this.pots)
			{
				p.ReceiveEarthquake();
				p.SetAffectedByPowerUp(pot);
			}

			if (this.onEarthquake != null)
			{
				this.onEarthquake(this);
			}
		}

		public void FinishStage()
		{
			this.state = StageState.Finished;
			this.stageTimer.Pause();

			//disables pots
			foreach (Pot p in this.Pots)
			{
				p.Enabled = false;
			}
		}

		public Vector3 WorldPosition(Vector2 stagePosition)
		{
			//turn the y around - in the stage's 2D space, "up and down"
			//means positive and negative y values (and similarly, positive
			//y is up), but in 3D space, we're using a right-handed coordinate system,
			//where forwards is negative z
			return new Vector3(stagePosition.X, 0, -stagePosition.Y);
		}

		#region IDisposable Membres

		~Stage()
		{
			this.Dispose();
		}

		public void Dispose()
		{
			//current power ups
			if (this.powerUps != null)
			{
				foreach (PowerUp p in this.powerUps)
				{
					p.Release();
					Pool<PowerUp>.Insert(p);
				}

				this.powerUps.Clear();
				this.powerUps = null;
			}

			//current avatars
			foreach (Pot p in this.pots)
			{
				p.Dispose();
			}

			this.pots.Clear();

			//current dummy items
			foreach (DummyItem di in this.dummyItems)
			{
				di.Dispose();
			}

			this.dummyItems.Clear();

			//delegates
			this.onStageStart = null;
			this.onPotUsePower = null;
			this.onEarthquake = null;
			this.onPowerUpRemove = null;
			this.onPotFall = null;
			this.onPowerUpSpawn = null;
			this.onPowerUp = null;

			this.onPotCollision = null;
			this.onPotAdded = null;
			this.onPotLifeguardUsed = null;

			this.onDummyItemRemoved = null;
			this.onDummyItemPickedUp = null;
			this.onDummyItemAdded = null;

			//current timer
			this.stageTimer = null;

			//power up manager
			this.powerUpManager = null;

			this.state = StageState.Finished;
		}

		#endregion
	}
}
