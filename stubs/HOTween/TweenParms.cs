// Replacement for HOTween's TweenParms and SequenceParms (outside code that can't be had): chained settings read when the tween is made.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween
{
	/// <summary>
	/// The callbacks with a parameter take one value or an array instead of a params array: with a
	/// params array an anonymous `delegate { }` fits both OnComplete forms and the call is ambiguous.
	/// </summary>
	public class TweenParms
	{
		internal int loops = 1;
		internal TweenDelegate.TweenCallback onComplete;
		internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
		internal object[] onCompleteParms;
		internal TweenDelegate.TweenCallback onUpdate;
		internal TweenDelegate.TweenCallbackWParms onUpdateWParms;
		internal object[] onUpdateParms;
		internal readonly List<TweenPlugin> props = new List<TweenPlugin>();
		internal EaseType easeType = EaseType.EaseOutQuad;
		internal float delay;

		public TweenParms Prop(string p_propName, object p_endVal)
		{
			return Prop(p_propName, p_endVal, false);
		}

		/// <summary>
		/// Tweens the named field or property; a relative value is added to the current one.
		/// </summary>
		public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
		{
			props.Add(new TweenPlugin(p_propName, p_endVal, p_isRelative));
			return this;
		}

		public TweenParms NewProp(string p_propName, object p_endVal)
		{
			return Prop(p_propName, p_endVal, false);
		}

		public TweenParms Ease(EaseType p_easeType)
		{
			easeType = p_easeType;
			return this;
		}

		public TweenParms Delay(float p_delay)
		{
			delay = p_delay;
			return this;
		}

		/// <summary>
		/// Number of times the tween plays, restarting from its start values each time; -1 loops forever.
		/// </summary>
		public TweenParms Loops(int p_loops)
		{
			loops = p_loops;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
		{
			onComplete = p_function;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, object p_funcParm)
		{
			return OnComplete(p_function, new object[] { p_funcParm });
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, object[] p_funcParms)
		{
			onCompleteWParms = p_function;
			onCompleteParms = p_funcParms;
			return this;
		}

		public TweenParms OnUpdate(TweenDelegate.TweenCallback p_function)
		{
			onUpdate = p_function;
			return this;
		}

		public TweenParms OnUpdate(TweenDelegate.TweenCallbackWParms p_function, object p_funcParm)
		{
			onUpdateWParms = p_function;
			onUpdateParms = new object[] { p_funcParm };
			return this;
		}
	}

	public class SequenceParms
	{
		internal int loops = 1;

		/// <summary>
		/// Number of times the sequence plays, rewinding to its start each time; -1 loops forever.
		/// </summary>
		public SequenceParms Loops(int p_loops)
		{
			loops = p_loops;
			return this;
		}
	}
}
