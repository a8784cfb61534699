using System.Collections.Generic;
using GarsaTro;
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine;
using Xunit;

// Package record and replay
public class GarsaTroPackageTests : GarsaTroTest
{
	[Fact]
	public void SentMessagesAreRecordedAndABotReplaysThemInOrderWithTheirTypes()
	{
		// Recording depends on this flag; the test at the end of this pair shows that nothing is
		// written while it is off.
		DebugController.Inst.garsatroDebug = true;
		Assert.NotNull(LobbyNetworkManager.Instance);
		LobbyNetworkManager.SendSfsMessage("Cs_Garsatro_First", EveryType());
		EngineLoop.Tick();
		ISFSObject second = new SFSObject();
		second.PutInt("n", 2);
		LobbyNetworkManager.SendSfsMessage("Cs_Garsatro_Second", second);

		// Both sends must land in one file, so Assert.Single fails if nothing was recorded or each
		// message got a file of its own.
		string file = Assert.Single(GarsaTroPackagePlayer.GetPlayFiles());
		StandInConnection connection;
		IGarsaTroPlayer bot = LoggedInBot(out connection);
		// Both messages were recorded within about one tick of each other, so a play time of 1 s
		// is enough to send both.
		new GarsaTroPackagePlayer(bot, file).Play(1f);
		EngineLoop.Tick();

		// ExtensionRequests keeps the order of arrival, so the comparison below checks order as
		// well as command names.
		List<ExtensionCall> sent = connection.ExtensionRequests;
		Assert.Equal(new[] { "Cs_Garsatro_First", "Cs_Garsatro_Second" }, sent.ConvertAll(c => c.Command));
		AssertEveryType(sent[0].Parameters);
		Assert.Equal(2, sent[1].Parameters.GetInt("n"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// One key per value kind the recorder must write and read back: a byte of 200, a long of 1
	/// &lt;&lt; 40 beyond the int range, a whole-number float, a null string, arrays, a nested
	/// object and an array of objects.
	/// </summary>
	static ISFSObject EveryType()
	{
		ISFSObject inner = new SFSObject();
		inner.PutUtfString("s", "inner");
		ISFSObject item = new SFSObject();
		item.PutLong("l", 5L);
		ISFSArray items = new SFSArray();
		items.AddSFSObject(item);
		ByteArray bytes = new ByteArray();
		bytes.Bytes = new byte[] { 0, 7, 255 };

		ISFSObject o = new SFSObject();
		o.PutInt("int", -3);
		o.PutByte("byte", 200);
		o.PutShort("short", -12);
		o.PutLong("long", 1L << 40);
		o.PutFloat("float", 2.5f);
		o.PutFloat("wholeFloat", 3f);
		o.PutBool("bool", true);
		o.PutUtfString("string", "Walnut");
		// The key must come back present with a null value, not missing, as the checks on
		// "nullString" require.
		o.PutUtfString("nullString", null);
		o.PutIntArray("ints", new[] { 1, 2 });
		o.PutFloatArray("floats", new[] { 0.25f, 4f });
		o.PutUtfStringArray("strings", new[] { "a", "b" });
		o.PutByteArray("bytes", bytes);
		o.PutSFSObject("object", inner);
		o.PutSFSArray("array", items);
		return o;
	}

	/// <summary>
	/// Each key is read with the getter of its own type, so a value that came back as another kind
	/// fails the check.
	/// </summary>
	static void AssertEveryType(ISFSObject o)
	{
		Assert.Equal(-3, o.GetInt("int"));
		Assert.Equal((byte)200, o.GetByte("byte"));
		Assert.Equal((short)-12, o.GetShort("short"));
		Assert.Equal(1L << 40, o.GetLong("long"));
		Assert.Equal(2.5f, o.GetFloat("float"));
		Assert.Equal(3f, o.GetFloat("wholeFloat"));
		Assert.True(o.GetBool("bool"));
		Assert.Equal("Walnut", o.GetUtfString("string"));
		Assert.True(o.ContainsKey("nullString"));
		Assert.Null(o.GetUtfString("nullString"));
		Assert.Equal(new[] { 1, 2 }, o.GetIntArray("ints"));
		Assert.Equal(new[] { 0.25f, 4f }, o.GetFloatArray("floats"));
		Assert.Equal(new[] { "a", "b" }, o.GetUtfStringArray("strings"));
		Assert.Equal(new byte[] { 0, 7, 255 }, o.GetByteArray("bytes").Bytes);
		Assert.Equal("inner", o.GetSFSObject("object").GetUtfString("s"));
		Assert.Equal(1, o.GetSFSArray("array").Size());
		Assert.Equal(5L, o.GetSFSArray("array").GetSFSObject(0).GetLong("l"));
	}

	[Fact]
	public void NothingIsRecordedWhileTheBotToolDebugIsOff()
	{
		DebugController.Inst.garsatroDebug = false;
		Assert.NotNull(LobbyNetworkManager.Instance);

		LobbyNetworkManager.SendSfsMessage("Cs_Garsatro_First", new SFSObject());

		// With the flag off no play file exists at all, not even an empty one.
		Assert.Empty(GarsaTroPackagePlayer.GetPlayFiles());
	}

	[Fact]
	public void ReplaySendsEachMessageOnceWhenItsTimeFromTheFirstHasCome()
	{
		// Writes straight to the recorder, without LobbyNetworkManager or the debug flag.
		GarsaTroPackageRecorder.Instance.WritePackage("Cs_Garsatro_At0", new SFSObject());
		// Sixty frames between writes spread the recorded times. As expected below, At1 goes out
		// by play time 1.5 but not at 0.5, and At2 by 5 but not at 1.5.
		EngineLoop.RunFrames(60);
		GarsaTroPackageRecorder.Instance.WritePackage("Cs_Garsatro_At1", new SFSObject());
		EngineLoop.RunFrames(60);
		GarsaTroPackageRecorder.Instance.WritePackage("Cs_Garsatro_At2", new SFSObject());
		StandInConnection connection;
		IGarsaTroPlayer bot = LoggedInBot(out connection);
		GarsaTroPackagePlayer player = new GarsaTroPackagePlayer(bot, GarsaTroPackagePlayer.GetPlayFiles()[0]);

		List<string> sent = new List<string>();
		// 1.5 is played twice to show that a message already sent is not sent again.
		foreach (float playTime in new[] { 0.5f, 1.5f, 1.5f, 5f })
		{
			player.Play(playTime);
			EngineLoop.Tick();
			// Each entry is the whole list received so far, so it grows only by what that step
			// sent.
			sent.Add(string.Join(",", connection.ExtensionRequests.ConvertAll(c => c.Command)));
		}

		Assert.Equal(new[]
		{
			"Cs_Garsatro_At0",
			"Cs_Garsatro_At0,Cs_Garsatro_At1",
			"Cs_Garsatro_At0,Cs_Garsatro_At1",
			"Cs_Garsatro_At0,Cs_Garsatro_At1,Cs_Garsatro_At2",
		}, sent);
	}
}
