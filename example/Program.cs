using System;

namespace Example
{
    public static class Program
    {
        /// <summary>Plays the yard from standard input, a line at a time, printing a status line after each.</summary>
        public static void Main()
        {
            Yard yard = Yard.Build();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                yard.Play(line);
                Console.WriteLine(yard.Status());
            }
        }
    }
}
