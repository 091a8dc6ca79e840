// Stand-in for the Google Universal Analytics plugin's tracker (GoogleUniversalAnalytics): a hit is begun,
// given its event fields, then sent. Nothing leaves this machine: each sent hit is written to the log and
// kept in sentHits, where a test can read it.
using System.Collections.Generic;
using UnityEngine;

public class GoogleUniversalAnalytics
{
	public enum HitType
	{
		Pageview,
		Event
	}

	public class Hit
	{
		public HitType hitType;
		public string category;
		public string action;
		public string label;
		/// <summary>-1 when the hit carries no value.</summary>
		public int value = -1;

		public override string ToString()
		{
			return hitType + " category=" + category + " action=" + action
				+ (label != null ? " label=" + label : string.Empty)
				+ (value >= 0 ? " value=" + value : string.Empty);
		}
	}

	/// <summary>Every hit sent, oldest first.</summary>
	public readonly List<Hit> sentHits = new List<Hit>();

	Hit currentHit;

	public void beginHit(HitType hitType)
	{
		currentHit = new Hit();
		currentHit.hitType = hitType;
	}

	/// <summary>Gives the begun hit (or a new event hit) its event fields; a value below 0 means none.</summary>
	public void sendEventHit(string eventCategory, string eventAction, string eventLabel, int eventValue)
	{
		if (currentHit == null)
		{
			beginHit(HitType.Event);
		}
		currentHit.category = eventCategory;
		currentHit.action = eventAction;
		currentHit.label = eventLabel;
		currentHit.value = eventValue < 0 ? -1 : eventValue;
	}

	public void sendHit()
	{
		if (currentHit == null)
		{
			return;
		}
		sentHits.Add(currentHit);
		Debug.Log("Analytics hit: " + currentHit);
		currentHit = null;
	}
}
