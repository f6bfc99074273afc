/*
 * Checks the utility's string and file conversions with xUnit facts over a small Item class.
 * String tests cover output without namespaces, an optional default namespace, and null or empty
 * input. File tests cover the UTF-8 declaration, two-space indentation, a released handle after a
 * failed write, and null or missing paths. One fact covers two types that share a full name.
 */
using System;
using System.IO;
using System.Runtime.Loader;
using Xunit;
using S = SerializationUtility.SerializationUtility;

public class Item
{
	public int Id;
	public string Name;
}

public class SerializationUtilityTests
{
	[Fact]
	public void StringRoundTripWritesNoNamespaces()
	{
		string xml = S.Obj2XmlStr(new Item { Id = 7, Name = "Ada" });
		Assert.DoesNotContain("xmlns", xml);
		Item back = S.XmlStr2Obj<Item>(xml);
		Assert.Equal(7, back.Id);
		Assert.Equal("Ada", back.Name);
		Assert.Equal("", S.Obj2XmlStr(null));
	}

	[Fact]
	public void StringToObjectGivesDefaultForNullAndNewForEmpty()
	{
		Assert.Null(S.XmlStr2Obj<Item>(null));
		Item item = S.XmlStr2Obj<Item>("");
		Assert.NotNull(item);
		Assert.Equal(0, item.Id);
	}

	[Fact]
	public void NameSpaceIsWrittenAsDefaultNamespace()
	{
		string xml = S.Obj2XmlStr(new Item { Id = 7 }, "urn:shop");
		Assert.Contains("<Item xmlns=\"urn:shop\">", xml);
		Assert.Equal("", S.Obj2XmlStr(null, "urn:shop"));
	}

	[Fact]
	public void FileRoundTripIsUtf8IndentedTwoSpaces()
	{
		string path = Path.GetTempFileName();
		Assert.True(S.Obj2XmlFile(new Item { Id = 7, Name = "Ada" }, path));
		string text = File.ReadAllText(path);
		Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", text);
		Assert.Contains("\n  <Id>7</Id>", text);
		Item back = S.XmlFile2Obj<Item>(path);
		Assert.Equal(7, back.Id);
		Assert.Equal("Ada", back.Name);
		// An array holding a Uri cannot be serialized, and the failure must come out as this
		// exception rather than a false return.
		Assert.Throws<InvalidOperationException>(() => S.Obj2XmlFile(new object[] { new Uri("urn:x") }, path));
		// Opening with no sharing succeeds only if the failed write left no handle open on the
		// file.
		File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
		File.Delete(path);
	}

	[Fact]
	public void FileCallsGiveFalseOrDefaultForNullAndMissing()
	{
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
		Assert.False(S.Obj2XmlFile(null, path));
		Assert.False(File.Exists(path));
		Assert.Null(S.XmlFile2Obj<Item>(path));
		Assert.Null(S.XmlFile2Obj<Item>(null));
	}

	[Fact]
	public void TypesOfTheSameFullNameGetTheirOwnSerializer()
	{
		// Loading this assembly again in a separate context yields a second Item type with the
		// same full name but a distinct identity.
		Type twinType = new AssemblyLoadContext("twin").LoadFromAssemblyPath(typeof(Item).Assembly.Location).GetType("Item");
		object twin = Activator.CreateInstance(twinType);
		twinType.GetField("Id").SetValue(twin, 2);
		Assert.Contains("<Id>1</Id>", S.Obj2XmlStr(new Item { Id = 1 }));
		Assert.Contains("<Id>2</Id>", S.Obj2XmlStr(twin));
	}
}
