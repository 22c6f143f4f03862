/*
 * Holds one area's spline, hotspots, owner, and the NPCs and cars currently registered in it. The
 * main constructor takes each hotspot from its controller and links the spline back to this area.
 * The parameterless one creates a single default hotspot and no spline. SetOwner gives the owner
 * to every hotspot as its clue unless the owner is a Key NPC. Registration uses hash sets, so a
 * duplicate is ignored and removing an absent entry does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Area
{
	public string AreaName { get; private set; }
	public AreaType Type { get; private set; }
	public NPC Owner { get; private set; }
    public HashSet<NPC> CurrentNPCs { get; private set; }
    public HashSet<Car> CurrentCars { get; private set; }

	public Hotspot[] Hotspots;
	public BezierSpline Spline;

    public Area (string name, HotspotController[] hotspotControllers, BezierSpline spline, AreaType type)
	{
        CurrentNPCs = new HashSet<NPC>();
        CurrentCars = new HashSet<Car>();

		Hotspots = new Hotspot[hotspotControllers.Length];
		for (int i=0; i<Hotspots.Length; ++i) {
			Hotspots[i] = hotspotControllers[i].Hotspot;
		}

		Spline = spline;
		// Car registers itself through spline.area, and PlayerController reads it after a bridge
		// crossing, so this link must be set before either.
		spline.area = this;
		Type = type;
        AreaName = name;
    }

    public Area () {
        CurrentNPCs = new HashSet<NPC>();
        CurrentCars = new HashSet<Car>();
        Hotspots = new Hotspot[1];
        Hotspots[0] = new Hotspot(string.Empty, 0, 
            new Vector3(0, 0, 0), InteractableType.Hotspot, 
            Clue.ClueTypes.Key, false, false);
    }

	public Hotspot[] GetHotspots { get { return Hotspots; } }
	public BezierSpline GetSpline { get { return Spline; } }

	public void SetSpline(BezierSpline spline) {
		Spline = spline;
	}
	public void SetOwner(NPC owner) {
		Owner = owner;
		if (owner.MyType == NPCType.Key)
			return;
		foreach (Hotspot hotspot in Hotspots)
			hotspot.SetClue(owner);
	}

    public void RegisterNPC(NPC n)
    {
        CurrentNPCs.Add(n);
    }

    public void UnregisterNPC(NPC n)
    {
        CurrentNPCs.Remove(n);
    }

    public void RegisterCar(Car c)
    {
        CurrentCars.Add(c);
    }

    public void UnregisterCar(Car c)
    {
        CurrentCars.Remove(c);
    }
}
