/// <summary>
/// Sends a ride-mount request to the network. OnExecute returns at once on an empty list and
/// otherwise reads a mount id from slot 0. With three or more values it also forwards slot 1 as an
/// int and slot 2 as a string in a pooled list; with fewer it sends the id alone. After sending,
/// UseComplete deactivates it.
/// </summary>
public class BehaviorBufferHorse : BehaviorBufferBase
{
    public override bool OnEntry(QuickVarList args)
    {
        if (!base.OnEntry(args))
            return false;
        return true;
    }

    public override void OnExecute(QuickVarList args)
    {
        base.OnExecute(args);
        // 参数至少有一个才有效
        if(args.Length < 1)
        {
            return;
        }
        int mountId = args.GetInt(0);
        if(args.Length>=3)
        {
            int ainmaType = args.GetInt(1);
            string param = args.GetValueToString(2);
            using(QuickVarList list = QuickVarList.Get())
            {
                list.Add(mountId);
                list.Add(ainmaType);
                list.Add(param);
                NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_RIDE_MOUNT, list);
            }

        }
        else
        {
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_RIDE_MOUNT,mountId);
        }
        UseComplete();
    }
}
