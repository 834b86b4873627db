namespace fenrivo.Abstractions.Configurations
{
    /// <summary>
    /// The product an installer sets up, picked from its file name.
    /// </summary>
    public enum InstallationType
    {
        Browser,
        Cleanup,
        EarnApp,
        Gaming,
        ReClick,
        RewardGum
    }
}
