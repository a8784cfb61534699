/*
 * Internal enum of five states: in array, in object, property, not a property, and value.
 */
namespace LitJson {
	internal enum Condition {
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
