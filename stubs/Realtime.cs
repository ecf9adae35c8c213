// Stand-in for Photon Realtime's player and room options.
namespace Photon.Realtime;

public class Player
{
    public int ActorNumber { get; internal set; }
}

public class RoomOptions
{
    public int MaxPlayers;
}
