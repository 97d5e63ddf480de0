using System;

namespace MiviLin
{
    /// <summary>
    /// Picks random whole numbers, seeded anew each run.
    /// </summary>
    public class Randompicker
    {
        Random random = new Random();

        /// <summary>
        /// Returns a number from 0 to n - 1, each as likely as the others.
        /// </summary>
        public int Pick(int n)
        {
            return random.Next(n);
        }
    }
}
