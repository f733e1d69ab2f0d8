namespace NorneVio
{
    /// <summary>
    /// The current user's vote on a question or answer, from the sum of that user's up (+1) and
    /// down (-1) votes: zero is NoVotes, below zero VotedDown, above zero VotedUp.
    /// </summary>
    public enum VoteStatus
    {
        NoVotes = 0,
        VotedUp = 1,
        VotedDown = 2
    }
}
