/*
 * Declares a memberless public class, which can be instantiated only through C#'s implicit default
 * constructor.
 */
namespace ClassLibrary3 {
    public class Class3 {
    }
}
