/// <summary>
/// Declares seventeen sealed classes, each with one static Instance field of its own type. Each
/// field starts as null, the default for a static reference field, and then holds whatever object
/// is assigned to it: one shared slot per class.
/// </summary>
internal sealed class SingletonHolderOne
{
    public static SingletonHolderOne Instance;
}

internal sealed class SingletonHolderTwo
{
    public static SingletonHolderTwo Instance;
}

internal sealed class SingletonHolderThree
{
    public static SingletonHolderThree Instance;
}

internal sealed class SingletonHolderFour
{
    public static SingletonHolderFour Instance;
}

internal sealed class SingletonHolderFive
{
    public static SingletonHolderFive Instance;
}

/// <summary>
/// Declared internal rather than public, as in Nine to Thirteen, Sixteen and Seventeen; within an
/// internal class, both give the same reach, the declaring assembly.
/// </summary>
internal sealed class SingletonHolderSix
{
    internal static SingletonHolderSix Instance;
}

internal sealed class SingletonHolderSeven
{
    public static SingletonHolderSeven Instance;
}

internal sealed class SingletonHolderEight
{
    public static SingletonHolderEight Instance;
}

internal sealed class SingletonHolderNine
{
    internal static SingletonHolderNine Instance;
}

internal sealed class SingletonHolderTen
{
    internal static SingletonHolderTen Instance;
}

internal sealed class SingletonHolderEleven
{
    internal static SingletonHolderEleven Instance;
}

internal sealed class SingletonHolderTwelve
{
    internal static SingletonHolderTwelve Instance;
}

internal sealed class SingletonHolderThirteen
{
    internal static SingletonHolderThirteen Instance;
}

internal sealed class SingletonHolderFourteen
{
    public static SingletonHolderFourteen Instance;
}

internal sealed class SingletonHolderFifteen
{
    public static SingletonHolderFifteen Instance;
}

internal sealed class SingletonHolderSixteen
{
    internal static SingletonHolderSixteen Instance;
}

internal sealed class SingletonHolderSeventeen
{
    internal static SingletonHolderSeventeen Instance;
}
