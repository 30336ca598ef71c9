// Replacement for HOTween's value plugins (outside code that can't be had): one tweened field or property, read and written by reflection.
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
	/// <summary>
	/// One Prop of a tween: the named field or property (public or not) of the target, and the
	/// values it runs between. float, int, Vector2, Vector3, Color and rotations (a Quaternion
	/// member tweened through Euler angles given as a Vector3) are handled.
	/// </summary>
	public class TweenPlugin
	{
		enum Kind { Float, Int, Vector2, Vector3, Color, Rotation }

		internal readonly string propName;
		readonly object _value;
		readonly bool _isRelative;
		PropertyInfo _property;
		FieldInfo _field;
		Kind _kind;
		float[] _start;
		float[] _end;

		internal TweenPlugin(string p_propName, object p_value, bool p_isRelative)
		{
			propName = p_propName;
			_value = p_value;
			_isRelative = p_isRelative;
		}

		/// <summary>
		/// Finds the member on the target; false (with a warning) when there is none of a tweenable type.
		/// </summary>
		internal bool Bind(object target)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = target.GetType(); t != null && _property == null && _field == null; t = t.BaseType) {
				PropertyInfo p = t.GetProperty(propName, flags);
				if (p != null && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0) {
					_property = p;
				} else {
					_field = t.GetField(propName, flags);
				}
			}
			Type memberType = _property != null ? _property.PropertyType : (_field != null ? _field.FieldType : null);
			if (memberType == typeof(float)) _kind = Kind.Float;
			else if (memberType == typeof(int)) _kind = Kind.Int;
			else if (memberType == typeof(Vector2)) _kind = Kind.Vector2;
			else if (memberType == typeof(Vector3)) _kind = Kind.Vector3;
			else if (memberType == typeof(Color)) _kind = Kind.Color;
			else if (memberType == typeof(Quaternion)) _kind = Kind.Rotation;
			else {
				Debug.LogWarning("HOTween : " + target.GetType().Name + "." + propName + " is not a tweenable field or property");
				return false;
			}
			return true;
		}

		/// <summary>
		/// To: starts from the member's current value and ends at the given one (added to the start if relative).
		/// </summary>
		internal void StartupTo(object target)
		{
			_start = ToFloats(GetValue(target));
			_end = ToFloats(_value);
			if (_isRelative) _end = Add(_start, _end);
		}

		/// <summary>
		/// From: ends at the member's current value and starts at the given one, which is set at once.
		/// </summary>
		internal void StartupFrom(object target)
		{
			_end = ToFloats(GetValue(target));
			_start = ToFloats(_value);
			if (_isRelative) _start = Add(_end, _start);
			SetValue(target, FromFloats(_start));
		}

		internal void Apply(object target, float factor)
		{
			float[] v = new float[_start.Length];
			for (int i = 0; i < v.Length; i++) {
				v[i] = _start[i] + (_end[i] - _start[i]) * factor;
			}
			SetValue(target, FromFloats(v));
		}

		object GetValue(object target)
		{
			return _property != null ? _property.GetValue(target, null) : _field.GetValue(target);
		}

		void SetValue(object target, object value)
		{
			if (_property != null) _property.SetValue(target, value, null);
			else _field.SetValue(target, value);
		}

		float[] ToFloats(object value)
		{
			switch (_kind) {
			case Kind.Float:
			case Kind.Int:
				return new float[] { Convert.ToSingle(value) };
			case Kind.Color:
				Color c = (Color)value;
				return new float[] { c.r, c.g, c.b, c.a };
			case Kind.Rotation:
				Vector3 e = value is Quaternion ? ((Quaternion)value).eulerAngles : (Vector3)value;
				return new float[] { e.x, e.y, e.z };
			default:
				Vector3 v = value is Vector2 ? (Vector3)(Vector2)value : (Vector3)value;
				return _kind == Kind.Vector2 ? new float[] { v.x, v.y } : new float[] { v.x, v.y, v.z };
			}
		}

		object FromFloats(float[] v)
		{
			switch (_kind) {
			case Kind.Float: return v[0];
			case Kind.Int: return (int)Math.Round(v[0]);
			case Kind.Vector2: return new Vector2(v[0], v[1]);
			case Kind.Vector3: return new Vector3(v[0], v[1], v[2]);
			case Kind.Color: return new Color(v[0], v[1], v[2], v[3]);
			default: return Quaternion.Euler(v[0], v[1], v[2]);
			}
		}

		static float[] Add(float[] a, float[] b)
		{
			float[] r = new float[a.Length];
			for (int i = 0; i < r.Length; i++) {
				r[i] = a[i] + b[i];
			}
			return r;
		}
	}
}
