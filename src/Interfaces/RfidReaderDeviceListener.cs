using Belbeza.Utils;

namespace Belbeza.Interfaces;

// a page that takes the tags that the RFID reader reads
public interface RfidReaderDeviceListener
{
    void OnRfidTagRead(RfidTagData data);
}
