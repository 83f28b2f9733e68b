using UnityEngine;

Host.Step();
System.Console.WriteLine("example: scene to come");
