// Stand-in for the game server, auto-play's part: store buys, item uses, sells and relives are logged; nothing is bought, used, sold or revived.
using System;
using System.Collections.Generic;

partial class Session
{
    void LogSmart(List<object> args)
    {
        Console.WriteLine("{0}: {1} {2}", m_role.Name, (CLIENT_CUSTOM_MESSAGE_ENUM)GameConvert.IntConvert(args[0]), string.Join(" ", args.GetRange(1, args.Count - 1)));
    }

    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_STORE_BUY)]
    void OnStoreBuy(List<object> args) { LogSmart(args); }

    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_USEITEM)]
    void OnUseItem(List<object> args) { LogSmart(args); }

    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_AUTO_SELL)]
    void OnAutoSell(List<object> args) { LogSmart(args); }

    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_RELIVE)]
    void OnRelive(List<object> args) { LogSmart(args); }
}
