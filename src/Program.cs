namespace Rogue_AI
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // The using block disposes the game when Run returns, including when it throws.
            using (var game = new Game1())
                game.Run();
        }
    }
}
