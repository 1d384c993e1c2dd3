/// <summary>
/// Celebration animations a CelebrationData can name; stored in data as its index.
/// </summary>
public enum CelebrationAnim
{
    Dance,
    Flex,
    Spike,
    Backflip,
    Salute
}
