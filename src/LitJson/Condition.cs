/*
 * Internal set of five LitJson conditions, covering arrays, objects, properties and values.
 */
namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
