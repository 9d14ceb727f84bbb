/*
 * A flying enemy NPC: gravity is off, it moves along its facing at constant speed, and it turns
 * back down once it climbs past a height limit above the ground below it. While following the
 * player it keeps flying if the space ahead is free. Otherwise it attacks whatever blocks it, or
 * looks for another way if the blocker is an enemy NPC. Death swaps the main collider for a
 * separate death collider. Random wandering uses different odds by day and by night.
 */
using System;
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
	public sealed class CBee : CEnemyNpc
	{
		[Tooltip("Collider, ktery nekoliduje s hracem pri smrti NPC.")]
		[SerializeField]
		private Collider deathCollider;
		/// <summary>
		/// Compared against GetHeight every forward-move update; once exceeded while climbing, the
		/// vertical velocity is mirrored downward.
		/// </summary>
		[Tooltip("Maximalni vyska, do ktere muze vcela litat. Musi byt vetsi nez 0.")]
		[SerializeField]
		private float maxHeight;

		private void Awake()
		{
			base.Awake();
		}

		private void OnEnable()
		{
			base.OnEnable();
			// The bee keeps altitude from velocity alone; the collider states reset here what
			// DeathAnimation swaps.
			body.useGravity = false;
			mainCollider.enabled = true;
			deathCollider.enabled = false;
		}

		protected override bool OnPlayerOutOfDamageWhileFollowing()
		{
			if (HaveSpace(0, size.y - 1))
			{ // move to player
				if (!isPathFindingActive)
				{
					LookAtPlayer(false);
				}
				RecomputeVelocity();
				return true;
			}
			// let`s try attack something that prevent me to go to player
			DamagedObjectInfo obstacle = CUtility.GetDamagedObjectInfo(FindRaycastHit(0, size.y - 1, true), CGameController.Instance.world);
			// Both blocked cases return false; another enemy NPC is routed around instead of
			// attacked.
			if (obstacle.damageable is CEnemyNpc)
			{ // bee should not attack enemy npc
				FindOtherWay(ECompositeDirection.None);
			}
			else
			{
				SetAttackingTarget(obstacle.damageable, true);
			}
			return false;
		}

		/// <summary>
		/// Walks down one unit at a time in the column at the rounded x,z and returns the gap to
		/// the first block found, or the full y if none. Example: y=12.4 checks 12, 11, 10, then
		/// finds a block at 9 and returns 12.4-9.4=3.0.
		/// </summary>
		public float GetHeight()
		{
			CWorld world = CGameController.Instance.world;
			Vector3 current = transform.position;
			CPosition3 pos = new CPosition3((int)Math.Round(current.x), 0, (int)Math.Round(current.z));
			
			for (float y = current.y; y >= 0; --y)
			{
				pos.y = (int)y;
				if(world.GetBlock(pos) != null)
				{ // we found colliding block
					return current.y - y;
				}
			}
			return current.y;
		}

		protected override void ProcessMovingForward()
		{
			// each update we should check if we are too high, if so, let`s turn back down
			CastHeightRays();
			// Only a climbing bee is flipped, so one already descending above the limit keeps
			// going down; velocity (1,2,0) at height 7 with limit 5 becomes (1,-2,0).
			if (velocity.y > 0 && GetHeight() > maxHeight)
			{
				velocity = new Vector3(velocity.x, -velocity.y, velocity.z);
			}
		}

		public override void SetLookingDirection(Vector3 pLookAtVec)
		{
			transform.LookAt(pLookAtVec);
			// Velocity is derived from the facing, so it must be rebuilt after turning; a standing
			// bee only rotates.
			if (isInMove)
			{
				RecomputeVelocity();
			}
		}

		protected override void DeathAnimation()
		{
			mainCollider.enabled = false;
			deathCollider.enabled = true;
			base.DeathAnimation();
		}

		protected override void RecomputeVelocity()
		{
			// Velocity follows the full 3D forward vector, so the pitch of the facing decides
			// climbing or descending.
			velocity = transform.forward * speed;
		}

		protected override void MakeRandomDecisionInDay(bool pForced)
		{
			// A forced roll in [0,0.004) always hits one band; an unforced roll usually does
			// nothing. Example: 0.0015 picks a new direction and starts walking.
			float randomNumber = pForced ? UnityEngine.Random.Range(0f, 0.004f) : UnityEngine.Random.value;
			if (randomNumber < 0.001f)
			{
				switch (movingState)
				{
					case EMovingState.Standing:
						SetRandomLookingDirection(true);
						break;
					case EMovingState.Walking:
						SetIdle();
						break;
				}
			}
			else if (randomNumber < 0.002f)
			{ // somewhere else
				SetRandomLookingDirection(false);
				SetMovingState(EMovingState.Walking);
			}
			else if (randomNumber < 0.004f)
			{
				SetRandomLookingDirection(true);
				SetMovingState(EMovingState.Walking);
			}
		}

		protected override void MakeRandomDecisionAtNight(bool pForced)
		{
			// The forced range reaches 0.012 for the default case, but Standing and Walking bands
			// stop at 0.006, so higher forced rolls leave them unchanged.
			float randomNumber = pForced ? UnityEngine.Random.Range(0f, 0.012f) : UnityEngine.Random.value;
			switch (movingState)
			{
				case EMovingState.Standing:
					if (randomNumber < 0.003f)
					{
						SetRandomLookingDirection(false);
						SetMovingState(EMovingState.Walking);
					}
					else if (randomNumber < 0.006f)
					{
						LookAtPlayer(false);
						SetMovingState(EMovingState.Walking);
					}
					break;
				case EMovingState.Walking:
					if (randomNumber < 0.002f)
					{
						SetIdle();
					}
					else if (randomNumber < 0.004f)
					{
						SetRandomLookingDirection(false);
					}
					else if (randomNumber < 0.006f)
					{
						LookAtPlayer(false);
					}
					break;
				default:
					if (randomNumber < 0.008f)
					{
						SetRandomLookingDirection(false);
						SetMovingState(EMovingState.Walking);
					}
					else if (randomNumber < 0.012f)
					{
						SetRandomLookingDirection(true);
						SetMovingState(EMovingState.Walking);
					}
					break;
			}
		}
	}
}
