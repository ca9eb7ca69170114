/*
 * Holds a serializable list of comparisons between two values, each either a fixed value stored in
 * the object or an ID read from ValueDatabase.Instance at evaluation time.
 * ValueConditions.Evaluate requires every Condition to pass, stopping at the first failure, and
 * ToString joins each Condition's text with newlines, optionally colored green or red by its
 * current result. A Condition picks its comparison from the type of its left-hand value. Booleans
 * and strings allow only equality tests, while ints and floats allow all six operators and can be
 * compared with each other.
 */
using UnityEngine;
using System.Text;

[System.Serializable]
public class ValueConditions {

	/// <summary>
	/// Begins with one default Condition. With an empty array, Evaluate returns true and ToString
	/// returns the "No conditions set!" text.
	/// </summary>
	[SerializeField]
	private Condition[]	_conditions= new Condition[] { new Condition() };

	/// <summary>
	/// Evaluates this instance.
	/// </summary>
	/// <returns>True if all conditions pass</returns>
	public bool Evaluate() {
		// Later conditions are skipped once one fails, so they neither read the database nor log
		// warnings.
		foreach (var condition in _conditions) {
			if (!condition.Evaluate()) return false;
		}
		return true;
	}

	/// <summary>
	/// Separators go only between entries: three conditions give three lines and no trailing
	/// newline.
	/// </summary>
	public string ToString(bool includeColor) {
		string str = string.Empty;
		for (int i = 0; i < _conditions.Length; i ++) {
			str += _conditions[i].ToString(includeColor);
			if (i < _conditions.Length - 1) str += "\n"; 
		}
		// Only reached for an empty array, since each Condition's text always holds its operator
		// between two spaces.
		if (str == string.Empty) str = "No conditions set!";
		return str;
	}

	public override string ToString() {
		return ToString(false);
	}

	[System.Serializable]
	public class Condition {

		public Function			function;
		public bool				not;
		/// <summary>
		/// The left side defaults to Database scope and the right side to Static scope, so a new
		/// condition compares a stored value against a literal.
		/// </summary>
		public Value			value = new Value(Value.Scope.Database);
		public Value			otherValue = new Value();

		/// <summary>
		/// Text comes from GetObject, so a Database-scope side shows its ID enum name, not the
		/// stored value. Floats get an "f" suffix and strings are quoted; a Static float 2.5
		/// against a Static int 3 with LessThan reads "2.5f &lt; 3".
		/// </summary>
		public string ToString(bool includeColor) {
			string str = string.Empty;
			if (not) str += "!";
			string valueStr = value.GetObject().ToString();
			if (value.type == ValueDatabase.Type.String) valueStr = "\"" + valueStr + "\"";
			if (value.type == ValueDatabase.Type.Float) valueStr += "f";
			string otherValueStr = otherValue.GetObject().ToString();
			if (otherValue.type == ValueDatabase.Type.String) otherValueStr = "\"" + otherValueStr + "\"";
			if (otherValue.type == ValueDatabase.Type.Float) otherValueStr += "f";

			str += valueStr + " " + GetFunctionString(function) + " " + otherValueStr;
			if (includeColor) {
				// Coloring runs Evaluate, so building the text reads the database and can log the
				// same operator warnings.
				string color = Evaluate () ? "green" : "red";
				str = "<color=" + color + ">" + str + "</color>";
			}
			return str;
		}

		public override string ToString() {
			return ToString(false);
		}

		public bool Evaluate() {
			// Each side reads all four typed slots up front, though only one or two are used. In
			// Database scope this means four lookups per side.
			bool valueBool = value.scope == Value.Scope.Database ? ValueDatabase.Instance.GetBoolean(value.boolID) : value.boolValue;
			bool otherValueBool = otherValue.scope == Value.Scope.Database ? ValueDatabase.Instance.GetBoolean(otherValue.boolID) : otherValue.boolValue;
			int valueInt = value.scope == Value.Scope.Database ? ValueDatabase.Instance.GetInteger(value.intID) : value.intValue;
			int otherValueInt = otherValue.scope == Value.Scope.Database ? ValueDatabase.Instance.GetInteger(otherValue.intID) : otherValue.intValue;
			float valueFloat = value.scope == Value.Scope.Database ? ValueDatabase.Instance.GetFloat(value.floatID) : value.floatValue;
			float otherValueFloat = otherValue.scope == Value.Scope.Database ? ValueDatabase.Instance.GetFloat(otherValue.floatID) : otherValue.floatValue;
			string valueString = value.scope == Value.Scope.Database ? ValueDatabase.Instance.GetString(value.stringID) : value.stringValue;
			string otherValueString = otherValue.scope == Value.Scope.Database ? ValueDatabase.Instance.GetString(otherValue.stringID) : otherValue.stringValue;

			bool success = false;
			// Only value.type chooses the comparison; otherValue.type only decides int/float
			// mixing. A Boolean left side against a String right side still compares otherValue's
			// bool slot.
			switch (value.type) {
			case ValueDatabase.Type.Boolean:
				switch (function) {
				case Function.Equal:
					success = valueBool == otherValueBool;
					break;
				case Function.NotEqual:
					success = valueBool != otherValueBool;
					break;
				// An operator without meaning for this type logs a warning and leaves success
				// false, which a set "not" flag then turns into true.
				default:
					Debug.LogWarning(value.type + " can not use operator '" + function + "'");
					break;
				}
				break;
			case ValueDatabase.Type.Int:
				// The int is widened to float before comparing. For example, valueInt 3 against
				// 2.5 with GreaterThan gives 3 > 2.5, which is true, and Equal against 3.0 is also
				// true.
				if (otherValue.type == ValueDatabase.Type.Float) {
					switch (function) {
					case Function.Equal:
						success = valueInt == otherValueFloat;
						break;
					case Function.NotEqual:
						success = valueInt != otherValueFloat;
						break;
					case Function.LessThan:
						success = valueInt < otherValueFloat;
						break;
					case Function.GreaterThan:
						success = valueInt > otherValueFloat;
						break;
					case Function.LessThanOrEqualTo:
						success = valueInt <= otherValueFloat;
						break;
					case Function.GreaterThanOrEqualTo:
						success = valueInt >= otherValueFloat;
						break;
					default:
						Debug.LogWarning(value.type + " can not use operator '" + function + "'");
						break;
					}
				} else {
					switch (function) {
					case Function.Equal:
						success = valueInt == otherValueInt;
						break;
					case Function.NotEqual:
						success = valueInt != otherValueInt;
						break;
					case Function.LessThan:
						success = valueInt < otherValueInt;
						break;
					case Function.GreaterThan:
						success = valueInt > otherValueInt;
						break;
					case Function.LessThanOrEqualTo:
						success = valueInt <= otherValueInt;
						break;
					case Function.GreaterThanOrEqualTo:
						success = valueInt >= otherValueInt;
						break;
					default:
						Debug.LogWarning(value.type + " can not use operator '" + function + "'");
						break;
					}
				}
				break;
			case ValueDatabase.Type.Float:
				// Mirror of the int case: the right-side int is widened to float, and any non-Int
				// right type uses its float slot.
				if (otherValue.type == ValueDatabase.Type.Int) {
					switch (function) {
					case Function.Equal:
						success = valueFloat == otherValueInt;
						break;
					case Function.NotEqual:
						success = valueFloat != otherValueInt;
						break;
					case Function.LessThan:
						success = valueFloat < otherValueInt;
						break;
					case Function.GreaterThan:
						success = valueFloat > otherValueInt;
						break;
					case Function.LessThanOrEqualTo:
						success = valueFloat <= otherValueInt;
						break;
					case Function.GreaterThanOrEqualTo:
						success = valueFloat >= otherValueInt;
						break;
					default:
						Debug.LogWarning(value.type + " can not use operator '" + function + "'");
						break;
					}
				} else {
					switch (function) {
					case Function.Equal:
						success = valueFloat == otherValueFloat;
						break;
					case Function.NotEqual:
						success = valueFloat != otherValueFloat;
						break;
					case Function.LessThan:
						success = valueFloat < otherValueFloat;
						break;
					case Function.GreaterThan:
						success = valueFloat > otherValueFloat;
						break;
					case Function.LessThanOrEqualTo:
						success = valueFloat <= otherValueFloat;
						break;
					case Function.GreaterThanOrEqualTo:
						success = valueFloat >= otherValueFloat;
						break;
					default:
						Debug.LogWarning(value.type + " can not use operator '" + function + "'");
						break;
					}
				}
				break;
			case ValueDatabase.Type.String:
				switch (function) {
				case Function.Equal:
					success = valueString == otherValueString;
					break;
				case Function.NotEqual:
					success = valueString != otherValueString;
					break;
				default:
					Debug.LogWarning(value.type + " can not use operator '" + function + "'");
					break;
				}
				break;
			default:
				Debug.LogWarning("Not Configured!");
				// An unhandled type returns false directly, so the "not" flag is not applied here.
				return false;
			}

			// The negation comes after the comparison, so "!" with GreaterThan behaves as
			// LessThanOrEqualTo, including for mixed int/float pairs.
			if (not) return !success;
			return success;
		}

		/// <summary>
		/// Maps each operator to its symbol for ToString. A value outside the enum, such as a cast
		/// integer, logs a warning and yields "???".
		/// </summary>
		public static string GetFunctionString(Function f) {
			switch (f) {
			default:
				Debug.LogWarning("No string for Function '" + f.ToString() + "'");
				return "???";
			case Function.Equal:
				return "==";
			case Function.GreaterThan:
				return ">";
			case Function.GreaterThanOrEqualTo:
				return ">=";
			case Function.LessThan:
				return "<";
			case Function.LessThanOrEqualTo:
				return "<=";
			case Function.NotEqual:
				return "!=";
			}
		}

		[System.Serializable]
		public class Value {

			public enum Scope {
				Static,
				Database
			}

			/// <summary>
			/// Only the ID or literal that matches both scope and type is used. The others keep
			/// their values, so switching scope or type in data restores earlier settings.
			/// </summary>
			public Scope		scope;
			public ValueDatabase.Type	type;
			public ValueDatabase.Booleans	boolID;
			public ValueDatabase.Integers	intID;
			public ValueDatabase.Floats	floatID;
			public ValueDatabase.Strings	stringID;
			public bool			boolValue;
			public int			intValue;
			public float		floatValue;
			public string		stringValue = string.Empty;
		

			/// <summary>
			/// The default scope is Static, because it is the enum's first member.
			/// </summary>
			public Value() {
				Setup();
			}

			public Value(Scope scope) {
				Setup();
				this.scope = scope;
			}

			/// <summary>
			/// Points every ID at the first member of its enum, so each Database lookup starts on a
			/// valid entry whichever type is later chosen.
			/// </summary>
			private void Setup() {
				boolID = EnumUtils.GetFirst<ValueDatabase.Booleans>();
				intID = EnumUtils.GetFirst<ValueDatabase.Integers>();
				floatID = EnumUtils.GetFirst<ValueDatabase.Floats>();
				stringID = EnumUtils.GetFirst<ValueDatabase.Strings>();
			}

			/// <summary>
			/// Returns the literal in Static scope, but the ID enum, not the stored value, in
			/// Database scope. An out-of-range scope falls into the Static branch through the
			/// shared default label.
			/// </summary>
			public object GetObject() {
				switch (scope) {
				case Scope.Static:
				default:
					switch (type) {
					case ValueDatabase.Type.Boolean:
						return boolValue;
					case ValueDatabase.Type.Int:
						return intValue;
					case ValueDatabase.Type.Float:
						return floatValue;
					case ValueDatabase.Type.String:
						return stringValue;
					default:
						Debug.LogWarning("Type '" + type + "' not yet supported");
						return null;
					}
				case Scope.Database:
					switch (type) {
					case ValueDatabase.Type.Boolean:
						return boolID;
					case ValueDatabase.Type.Int:
						return intID;
					case ValueDatabase.Type.Float:
						return floatID;
					case ValueDatabase.Type.String:
						return stringID;
					default:
						Debug.LogWarning("Type '" + type + "' not yet supported");
						return null;
					}
				}
			}
		}

		/// <summary>
		/// Unity stores this enum as its underlying number, so inserting or reordering members
		/// changes the meaning of conditions that are already serialized.
		/// </summary>
		public enum Function {
			Equal,
			NotEqual,

			LessThan,
			GreaterThan,
			LessThanOrEqualTo,
			GreaterThanOrEqualTo		
		}
	}


}
