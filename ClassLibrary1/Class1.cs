/*
 * Declares an empty public class whose only constructor is the implicit parameterless one C#
 * supplies.
 */
namespace ClassLibrary1 {
    public class Class1 {
    }
}
