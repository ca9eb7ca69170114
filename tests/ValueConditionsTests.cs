/*
 * Tests ValueConditions and ValueDatabase directly. Conditions are built in code, pushed into a
 * ValueConditions by reflection, and checked for their result, their text form and the warnings
 * they log. The database round-trips its values through JSON. Play.Fresh gives each test a fresh
 * engine and log.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Function = ValueConditions.Condition.Function;
using Type = ValueDatabase.Type;
using Value = ValueConditions.Condition.Value;

/// <summary>Jobs 16-17's rules: conditions over the database, and its save and load.</summary>
public class ValueConditionsTests {
	static ValueConditions.Condition Condition(Value value, Function function, Value other, bool not = false) {
		return new ValueConditions.Condition { value = value, function = function, otherValue = other, not = not };
	}

	/// <summary>
	/// Fills only the field matching v's runtime type and leaves the others at their defaults, so
	/// the declared type and the value's kind may differ.
	/// </summary>
	static Value Static(Type type, object v) {
		Value value = new Value { type = type };
		if (v is bool) value.boolValue = (bool)v;
		if (v is int) value.intValue = (int)v;
		if (v is float) value.floatValue = (float)v;
		if (v is string) value.stringValue = (string)v;
		return value;
	}

	static ValueConditions Conditions(params ValueConditions.Condition[] conditions) {
		ValueConditions all = new ValueConditions();
		// Writes the array into the private _conditions field; if that field is renamed, GetField
		// returns null and this line throws.
		typeof(ValueConditions).GetField("_conditions", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(all, conditions);
		return all;
	}

	[Fact]
	public void Job17_EvaluatesDatabaseAgainstStaticAndPrints() {
		Play.Fresh();
		ValueDatabase.Instance.Set(ValueDatabase.Integers.TestInteger, 5);
		ValueDatabase.Instance.Set(ValueDatabase.Strings.TestString, "hi");
		ValueConditions conditions = Conditions(
			Condition(new Value(Value.Scope.Database) { type = Type.Int }, Function.GreaterThan, Static(Type.Int, 4)),
			Condition(new Value(Value.Scope.Database) { type = Type.String }, Function.Equal, Static(Type.String, "hi")));
		// Database-scope values read TestInteger and TestString by their type: 5 > 4 and "hi" ==
		// "hi" both hold, and each condition prints on its own line.
		Assert.True(conditions.Evaluate());
		Assert.Equal("TestInteger > 4\n\"TestString\" == \"hi\"", conditions.ToString());
		ValueDatabase.Instance.Set(ValueDatabase.Integers.TestInteger, 4);
		Assert.False(conditions.Evaluate());
		// With TestInteger at 4 the first line fails, so ToString(true) paints it red and the
		// passing one green.
		Assert.Equal("<color=red>TestInteger > 4</color>\n<color=green>\"TestString\" == \"hi\"</color>", conditions.ToString(true));
		Assert.Equal("No conditions set!", Conditions().ToString());
		Assert.True(Conditions().Evaluate());
		// A negated condition prints with a leading !, floats with an f suffix and ints bare.
		Assert.Equal("!1.5f != 2", Condition(Static(Type.Float, 1.5f), Function.NotEqual, Static(Type.Int, 2), true).ToString());
	}

	[Fact]
	public void IntAndFloatCompareAcrossTypes() {
		Play.Fresh();
		// Ints and floats compare by value across types: 3 equals 3f, 3 is below 3.5, and 2.5 is
		// above 2 but not at most 2.
		Assert.True(Condition(Static(Type.Int, 3), Function.Equal, Static(Type.Float, 3f)).Evaluate());
		Assert.True(Condition(Static(Type.Int, 3), Function.LessThan, Static(Type.Float, 3.5f)).Evaluate());
		Assert.True(Condition(Static(Type.Float, 2.5f), Function.GreaterThan, Static(Type.Int, 2)).Evaluate());
		Assert.False(Condition(Static(Type.Float, 2.5f), Function.LessThanOrEqualTo, Static(Type.Int, 2)).Evaluate());
		Assert.True(Condition(Static(Type.Float, 2f), Function.GreaterThanOrEqualTo, Static(Type.Float, 2f)).Evaluate());
	}

	[Fact]
	public void UnsupportedOperatorsFailWithAWarningAndNotNeverPassesAnUnknownType() {
		Play.Fresh();
		// An operator the type doesn't support evaluates false with a warning, and not flips that
		// false to true. Two equal booleans under not give false, and an unknown type stays false
		// under not, logging "Not Configured!".
		Assert.False(Condition(Static(Type.Boolean, true), Function.GreaterThan, Static(Type.Boolean, false)).Evaluate());
		Assert.True(Play.Logged("[Warning] Boolean can not use operator 'GreaterThan'"));
		Assert.False(Condition(Static(Type.String, "b"), Function.LessThan, Static(Type.String, "a")).Evaluate());
		Assert.True(Play.Logged("[Warning] String can not use operator 'LessThan'"));
		Assert.True(Condition(Static(Type.String, "b"), Function.LessThan, Static(Type.String, "a"), not: true).Evaluate());
		Assert.False(Condition(Static(Type.Boolean, true), Function.Equal, Static(Type.Boolean, true), not: true).Evaluate());
		Assert.False(Condition(Static((Type)99, 0), Function.Equal, Static((Type)99, 0), not: true).Evaluate());
		Assert.True(Play.Logged("[Warning] Not Configured!"));
	}

	[Fact]
	public void DatabaseSaveAndLoadGiveBackValuesAndCallSerializables() {
		Play.Fresh();
		Probe probe = new GameObject("Probe").AddComponent<Probe>();
		// SaveToJSON calls OnSerialize once on the live Probe and LoadFromJSON calls OnDeserialize
		// once; loading restores all four values overwritten in between.
		ValueDatabase.Instance.Set(ValueDatabase.Booleans.TestBoolean, true);
		ValueDatabase.Instance.Set(ValueDatabase.Integers.TestInteger, 12);
		ValueDatabase.Instance.Set(ValueDatabase.Floats.TestFloat, 0.25f);
		ValueDatabase.Instance.Set(ValueDatabase.Strings.TestString, "saved");
		string json = ValueDatabase.SaveToJSON();
		Assert.Equal(1, probe.serialized);
		ValueDatabase.Instance.Set(ValueDatabase.Integers.TestInteger, 0);
		ValueDatabase.Instance.Set(ValueDatabase.Strings.TestString, "");
		ValueDatabase.LoadFromJSON(json);
		Assert.Equal(1, probe.deserialized);
		Assert.True(ValueDatabase.Instance.GetBoolean(ValueDatabase.Booleans.TestBoolean));
		Assert.Equal(12, ValueDatabase.Instance.GetInteger(ValueDatabase.Integers.TestInteger));
		Assert.Equal(0.25f, ValueDatabase.Instance.GetFloat(ValueDatabase.Floats.TestFloat));
		Assert.Equal("saved", ValueDatabase.Instance.GetString(ValueDatabase.Strings.TestString));
	}
}
