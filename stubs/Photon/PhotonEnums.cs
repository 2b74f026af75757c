// Stand-in for Photon PUN's enums PhotonTargets, ViewSynchronization, PhotonLogLevel, DisconnectCause (the library is not available here): only the values the game uses.
public enum PhotonTargets
{
    All,
    Others,
    MasterClient,
    OthersBuffered
}

public enum ViewSynchronization
{
    Off,
    UnreliableOnChange
}

public enum PhotonLogLevel
{
    Informational
}

public enum DisconnectCause
{
}
