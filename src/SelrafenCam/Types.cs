namespace Velbevik.SelrafenCam
{
    public enum InterfaceType
    {
        AllInterfaces = 0,
        GigEVision = 1,
        USB3Vision = 2,
        CoaXPress = 3
    }

    public enum DeviceAccess
    {
        ReadOnly = 0,
        Control = 1,
        Exclusive = 2
    }

    /// <summary>
    /// Receives an event of an Interface, Device or Stream: its id and a copy of its data.
    /// </summary>
    public delegate void EventHandler(int eventType, byte[] data);
}
