// Stand-in for the Dalmevan Sauce publisher SDK's facade (global DalmevanSauce): the cohort comes from env STACKJUMP_COHORT, game events are printed.
using System;

public static class DalmevanSauce
{
    public static string GetPlayerCohort() { return Environment.GetEnvironmentVariable("STACKJUMP_COHORT"); }

    public static void OnGameStarted() { Console.WriteLine("[DalmevanSauce] game started"); }

    public static void OnGameFinished(int score) { Console.WriteLine("[DalmevanSauce] game finished: " + score); }
}
