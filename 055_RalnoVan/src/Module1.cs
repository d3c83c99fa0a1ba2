/// <summary>
/// Holds an empty Main entry point that does nothing when run.
/// </summary>
internal class Module1 {

    private static void Main() {

    }

}
