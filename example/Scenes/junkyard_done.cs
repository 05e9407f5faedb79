public static partial class Scenes
{
    // The junkyard: its counter buys car parts, stolen cars and scrap.
    static void Junkyard()
    {
        Gameplay();
        Floor();
        Counter(true);
    }
}
