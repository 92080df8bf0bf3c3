using System;

namespace VellazaSerialComms
{
	public delegate void PacketApplicationReadAddressBookDelegate(byte errorFlags, string[] userNames, string[] userNumbers, byte[] userFlags);
	public delegate void PacketApplicationWriteAddressBookDelegate(byte errorFlags);
	public delegate void PacketApplicationTestAddressBookDelegate(byte errorFlags);

	/// <summary>Address book packets: all ten entries are read and written at once.</summary>
	public partial class PacketHandler
	{
		private const byte CMD_READ_ADDRESS_BOOK = 0x20;
		private const byte CMD_WRITE_ADDRESS_BOOK = 0x21;
		private const byte CMD_TEST_ADDRESS_BOOK = 0x22;
		/// <summary>
		/// Because this is a public const, its value is compiled into any assembly that uses it, so
		/// those assemblies must be rebuilt if it changes.
		/// </summary>
		public const int AddressBookEntries = 10;

		public event PacketApplicationReadAddressBookDelegate PacketApplicationReadAddressBook;
		public event PacketApplicationWriteAddressBookDelegate PacketApplicationWriteAddressBook;
		public event PacketApplicationTestAddressBookDelegate PacketApplicationTestAddressBook;

		public void SendReadAddressBook()
		{
			Send(CMD_READ_ADDRESS_BOOK, new PacketWriter(), delegate(PacketReader reply)
			{
				string[] names = new string[AddressBookEntries];
				string[] numbers = new string[AddressBookEntries];
				byte[] flags = new byte[AddressBookEntries];
				// Each entry is a name, a number and a flags byte, the same order
				// SendWriteAddressBook writes.
				for (int i = 0; i < AddressBookEntries; i++)
				{
					names[i] = reply.String();
					numbers[i] = reply.String();
					flags[i] = reply.Byte();
				}
				if (PacketApplicationReadAddressBook != null) PacketApplicationReadAddressBook(reply.Error, names, numbers, flags);
			});
		}

		public void SendWriteAddressBook(string[] userNames, string[] userNumbers, byte[] userFlags)
		{
			PacketWriter payload = new PacketWriter();
			// The loop always writes exactly AddressBookEntries entries. Arrays shorter than that
			// throw IndexOutOfRangeException before anything is sent, and extra items are ignored.
			for (int i = 0; i < AddressBookEntries; i++)
			{
				payload.String(userNames[i]).String(userNumbers[i]).Byte(userFlags[i]);
			}
			Send(CMD_WRITE_ADDRESS_BOOK, payload, delegate(PacketReader reply)
			{
				if (PacketApplicationWriteAddressBook != null) PacketApplicationWriteAddressBook(reply.Error);
			});
		}

		public void SendTestAddressBook(byte userId)
		{
			Send(CMD_TEST_ADDRESS_BOOK, new PacketWriter().Byte(userId), delegate(PacketReader reply)
			{
				if (PacketApplicationTestAddressBook != null) PacketApplicationTestAddressBook(reply.Error);
			});
		}
	}
}
