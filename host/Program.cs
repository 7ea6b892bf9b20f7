/*
 * Chooses the serialize example, the promote example (a code and a channel must follow), or the
 * host, which takes console lines until input ends or Host.Run returns false.
 */
using System;

public static class Program {
    public static void Main(string[] args) {
        if (args.Length > 0 && args[0] == "serialize") {
            SerializeExample.Run();
            return;
        }
        if (args.Length > 2 && args[0] == "promote") {
            PromoteExample.Run(args[1], args[2]);
            return;
        }
        Host.Start();
        Host.Wait(0);
        string line;
        while ((line = Console.ReadLine()) != null && Host.Run(line)) {
        }
    }
}
