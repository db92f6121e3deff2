/*
 * Declares an empty public class that holds no fields, properties or methods of its own.
 */
namespace ClassLibrary2 {
    public class Class2 {
    }
}
