// Stand-in for the game server, the movement's part: a player's move goes on to the other players in the same scene.
using System.Collections.Generic;

partial class Session
{
    /// <summary>
    /// [mode, x, y, z, orient, ...]: sent on as [mover guid, mode, x, y, z, orient, ...] to the others in the
    /// lobby or in the mover's match, not back to the mover; a player who has left is dropped.
    /// </summary>
    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_REQUEST_MOVE)]
    void OnRequestMove(List<object> args)
    {
        List<object> values = new List<object> { RGuid };
        values.AddRange(args.GetRange(1, args.Count - 1));
        foreach (Session s in s_sessions.ToArray())
        {
            try
            {
                if (s != this && s.m_role != null && s.m_match == m_match)
                    s.SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_MOVE, values.ToArray());
            }
            catch (System.Exception)
            {
                s_sessions.Remove(s);
            }
        }
    }
}
