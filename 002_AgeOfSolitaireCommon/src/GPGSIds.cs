/*
 * Holds the two leaderboard ids as string constants for shared use.
 */
using UnityEngine;
using ApiProtocol.model;

public static class GPGSIds
{
    public const string leaderboard_age_of_solitaire = "YOUR_LEADERBOARD_ID_1";
    public const string leaderboard_the_best_winning_streak = "YOUR_LEADERBOARD_ID_2";
}
