using UnityEngine;
using Xunit;
using Value = ValueConditions.Condition.Value;
using Function = ValueConditions.Condition.Function;

public class ValueConditionsTests {
	static ValueConditions.Condition Condition(Value value, Function function, Value other, bool not = false) {
		return new ValueConditions.Condition { value = value, function = function, otherValue = other, not = not };
	}

	static Value Static(ValueDatabase.Type type, object v) {
		Value value = new Value { type = type };
		if (v is bool) value.boolValue = (bool)v;
		if (v is int) value.intValue = (int)v;
		if (v is float) value.floatValue = (float)v;
		if (v is string) value.stringValue = (string)v;
		return value;
	}

	// Job 17: database values compared against static ones.
	[Fact]
	public void EvaluatesDatabaseAgainstStatic() {
		Play.Fresh();
		ValueDatabase.Instance.Set(ValueDatabase.Integers.TestInteger, 5);
		Value stored = new Value(Value.Scope.Database) { type = ValueDatabase.Type.Int };
		Assert.True(Condition(stored, Function.GreaterThan, Static(ValueDatabase.Type.Int, 4)).Evaluate());
		Assert.False(Condition(stored, Function.LessThan, Static(ValueDatabase.Type.Int, 4)).Evaluate());
	}
}
