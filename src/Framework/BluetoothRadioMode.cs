/*
 * Radio modes whose numeric values pass directly to and from the native Bluetooth mode calls.
 */
namespace Brarira.Framework
{
    public enum BluetoothRadioMode
    {
        PowerOff = 0,
        Connectable = 1,
        Discoverable = 2
    };
}
