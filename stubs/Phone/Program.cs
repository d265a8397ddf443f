// The headless phone's console: `Phone PROJECT SERVER_URL`, then one command a line on standard
// input; after each, what the screen shows.
using System;

namespace HeadlessPhone
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Phone ZalteVan|Carousel SERVER_URL");
                return 2;
            }
            using (var phone = new Phone(args[0], args[1]))
            {
                Console.Write(phone.Run("show"));
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                    Console.Write(phone.Run(line));
            }
            return 0;
        }
    }
}
