System.Console.WriteLine("phone");
