/*
 * Awake publishes the single instance that other components reach statically. Update runs each
 * tick as a small state machine: the first frame sets the season and raises the three start events
 * together. Later frames accumulate frame time until TickFinish.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map and the tick clock: a tick raises TickStart, TickProduce and TickConsume, and
/// TickFinish once tickDuration has passed.
/// </summary>
public class HexSpace : MonoBehaviour {
	public static HexSpace instance;

	public delegate void TickHandler();
	public event TickHandler TickStart = delegate {};
	public event TickHandler TickProduce = delegate {};
	public event TickHandler TickConsume = delegate {};
	public event TickHandler TickFinish = delegate {};

	public int tickNr = 0;
	public Season season = Season.Spring;
	public float tickDuration = 1f;
	public bool oneTick = false;
	public bool continualTick = false;
	public List<HexObject> objects = new List<HexObject>();

	protected bool ticking = false;
	protected float tickTime = 0f;

	public void Awake () {
		instance = this;
	}

	public void Update () {
		if (!ticking && (oneTick || continualTick)) {
			// Cleared at once, so oneTick gives exactly one tick; continualTick stays set and
			// starts the next tick the frame after TickFinish.
			oneTick = false;
			ticking = true;
			tickTime = 0f;
			// tickNr rises only after TickFinish, so tick 5 gets 5 % 4 = 1, Summer.
			season = (Season)(tickNr % 4);
			TickStart();
			TickProduce();
			TickConsume();
		} else if (ticking) {
			tickTime += Time.deltaTime;
			if (tickTime >= tickDuration) {
				ticking = false;
				TickFinish();
				tickNr++;
			}
		}
	}

	public void AddHexObject(HexObject hexObject) {
		if (!objects.Contains(hexObject)) {
			objects.Add(hexObject);
		}
	}

	public void MoveHexObject(HexObject hexObject, Vector2 hexPos) {
		hexObject.hexPos = hexPos;
	}
}
