// Stand-in for the Apex Utility AI runtime (Apex.AI): contexts, scorers, actions and a utility AI that picks the best-scoring qualifier and runs its action.
using System;
using System.Collections.Generic;

namespace Apex.AI
{
	public interface IAIContext
	{
	}

	public interface IContextProvider
	{
		IAIContext GetContext(Guid aiId);
	}

	public interface IAction
	{
		void Execute(IAIContext context);
	}

	public interface IContextualScorer
	{
		float Score(IAIContext context);
	}

	public interface IOptionScorer<TOption>
	{
		float Score(IAIContext context, TOption option);
	}

	public abstract class ActionBase : IAction
	{
		public abstract void Execute(IAIContext context);
	}

	public abstract class ActionWithOptions<TOption> : ActionBase
	{
		public List<IOptionScorer<TOption>> scorers = new List<IOptionScorer<TOption>>();

		// The option whose option scorers sum highest (the first of equals); default when there are no options.
		protected TOption GetBest(IAIContext context, IList<TOption> options)
		{
			TOption best = default(TOption);
			float bestScore = float.MinValue;
			if (options == null) return best;
			for (int i = 0; i < options.Count; i++)
			{
				float s = 0f;
				for (int j = 0; j < scorers.Count; j++) s += scorers[j].Score(context, options[i]);
				if (s > bestScore)
				{
					bestScore = s;
					best = options[i];
				}
			}
			return best;
		}
	}

	public abstract class ContextualScorerBase : IContextualScorer
	{
		[Apex.Serialization.ApexSerialization(defaultValue = 0f)]
		public float score;

		public abstract float Score(IAIContext context);
	}

	public abstract class OptionScorerBase<TOption> : IOptionScorer<TOption>
	{
		public abstract float Score(IAIContext context, TOption option);
	}

	// A qualifier scores as the sum of its scorers; the AI runs the action of the best one.
	public class Qualifier
	{
		public List<IContextualScorer> scorers = new List<IContextualScorer>();
		public IAction action;

		public virtual float Score(IAIContext context)
		{
			float s = 0f;
			for (int i = 0; i < scorers.Count; i++) s += scorers[i].Score(context);
			return s;
		}
	}

	// The fallback: wins when no other qualifier scores above its fixed score.
	public class DefaultQualifier : Qualifier
	{
		public float score;

		public override float Score(IAIContext context) { return score; }
	}

	public class UtilityAI
	{
		public Guid id = Guid.NewGuid();
		public string name;
		public List<Qualifier> qualifiers = new List<Qualifier>();
		public DefaultQualifier defaultQualifier = new DefaultQualifier();

		// Scores every qualifier, runs the action of the best (the first of equals, the default qualifier when none
		// beats it) and returns that action (null when it has none).
		public IAction Select(IAIContext context)
		{
			Qualifier best = defaultQualifier;
			float bestScore = defaultQualifier != null ? defaultQualifier.Score(context) : float.MinValue;
			for (int i = 0; i < qualifiers.Count; i++)
			{
				float s = qualifiers[i].Score(context);
				if (best == null || s > bestScore)
				{
					best = qualifiers[i];
					bestScore = s;
				}
			}
			IAction action = best != null ? best.action : null;
			if (action != null) action.Execute(context);
			return action;
		}
	}
}

namespace Apex.LoadBalancing
{
	// Makes the namespace exist: src/ names it in `using Apex.LoadBalancing;` without using a type from it.
	internal static class NamespaceAnchor
	{
	}
}
