/*
 * Writes an Order to an XML string and to order.xml in the working directory, then reads each back
 * into a new Order and prints its two fields.
 */
#:project ../src/SerializationUtility.csproj
using System;
using S = SerializationUtility.SerializationUtility;

Order order = new Order { Id = 7, Customer = "Ada Lovelace" };
string xml = S.Obj2XmlStr(order);
Console.WriteLine(xml);
Order fromString = S.XmlStr2Obj<Order>(xml);
Console.WriteLine($"From the string: {fromString.Id} {fromString.Customer}");

S.Obj2XmlFile(order, "order.xml");
Order fromFile = S.XmlFile2Obj<Order>("order.xml");
Console.WriteLine($"From order.xml: {fromFile.Id} {fromFile.Customer}");

public class Order
{
	public int Id;
	public string? Customer;
}
