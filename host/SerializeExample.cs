using System;
using System.Collections.Generic;
using FullSerializer;

/// <summary>
/// The `serialize` example: a StringSerializationAPI round trip of an AppInfo, and fsTypeExtensions.CSharpName.
/// </summary>
public static class SerializeExample {
    /// <summary>
    /// A small nested generic type whose name is printed.
    /// </summary>
    public class Slot<T> {
        public T value;
    }

    public static void Run() {
        AppInfo app = new AppInfo();
        app.projectID = "1001";
        app.projectName = "Puzzle Pieces";
        app.storeLink = "market://details?id=com.example.puzzle";
        app.iconLink = "icon_1001.png";
        app.description = "Drag the pieces into the picture";

        string json = StringSerializationAPI.Serialize(typeof(AppInfo), app);
        Console.WriteLine("serialized: " + json);

        AppInfo back = (AppInfo)StringSerializationAPI.Deserialize(typeof(AppInfo), json);
        Console.WriteLine("deserialized projectName: " + back.projectName);

        Console.WriteLine("CSharpName: " + typeof(Slot<List<int>>).CSharpName());
        Console.WriteLine("CSharpName with namespaces: " + typeof(Slot<List<int>>).CSharpName(true));
        Console.WriteLine("safe name: " + typeof(Dictionary<string, List<int>>).CSharpName(false, true));
    }
}
