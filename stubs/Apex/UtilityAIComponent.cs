// Stand-in for Apex.AI.Components.UtilityAIComponent (Apex Utility AI): while enabled, runs its AIs every `interval` seconds on the context from the IContextProvider on its GameObject.
using System.Collections.Generic;
using UnityEngine;

namespace Apex.AI.Components
{
	public class UtilityAIComponent : MonoBehaviour
	{
		public List<UtilityAI> ais = new List<UtilityAI>();
		public float interval = 0.25f;

		float untilNext;

		void Update()
		{
			untilNext -= Time.deltaTime;
			if (untilNext > 0f) return;
			untilNext = interval;
			IContextProvider provider = GetComponent<IContextProvider>();
			if (provider == null) return;
			for (int i = 0; i < ais.Count; i++)
			{
				IAIContext context = provider.GetContext(ais[i].id);
				if (context != null) ais[i].Select(context);
			}
		}
	}
}
