// The start: plays the handheld that the app runs on. One command a line on standard input:
// show | type NAME TEXT | check NAME on|off | tap NAME | pick NAME INDEX | aim CODE | scan CODE |
// rfid EPC | network none|internet | quit. After each, it prints the alerts raised and the page on top.
using Handheld;

string dataFolder = Environment.GetEnvironmentVariable("HANDHELD_DATA")
    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "belbeza-handheld");
var phone = new Phone(dataFolder);
Console.Write(phone.Start());
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.Write(phone.Run(line));
    if (line.Trim() == "quit") break;
}
phone.Dispose();
