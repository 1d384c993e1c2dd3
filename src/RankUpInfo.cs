/// <summary>
/// Value struct: XP earned, rank-up count and two RankingInfo snapshots.
/// </summary>
public struct RankUpInfo
{
    public int NbXPEarn;
    public int NbRankUp;
    public RankingInfo Current;
    public RankingInfo Final;
}
