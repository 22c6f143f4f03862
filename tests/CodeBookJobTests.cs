// Job test J21: the code book's examples, each put on an object in an empty world, do what their comments say.
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CodeBookJobTests
	{
		[Fact]
		public void CodeBookExamplesDeliverTheirEventsAndLogWhatTheyReceive()
		{
			World.Empty();
			var log = new StringWriter();
			var stdout = Console.Out;
			Console.SetOut(log);
			try
			{
				// The OpenDoor listener hears the first trigger only: it unsubscribes before the second
				new GameObject("Door").AddComponent<EventControllerExample>();
				Host.Step();
				Assert.Equal(new[] { "0.99" }, Lines(log));

				// A character with its data listens to the three kinds of events, fired two seconds in
				var data = ScriptableObject.CreateInstance<ScriptableObjectExample>();
				data.name = "Character data";
				data.MyNumber = 7;
				data.MyFloat = 1.5f;
				data.MyBool = true;
				new GameObject("Events").AddComponent<EventTypes>();
				new GameObject("Character").AddComponent<CharacterExample>().Set("data", data);
				Host.Step();
				Assert.Equal(new[] { "ScriptableObject data for Character data", "MyNumber: 7", "MyBool: True", "MyFloat: 1.5" }, Lines(log).Skip(1));
				Host.Run(1.9f);
				Assert.Equal(5, Lines(log).Length);
				Host.Run(0.2f);
				Assert.Equal(new[]
				{
					"Custom delegate event triggered with name: Test Name and result: True",
					"Action triggered with name: Test Name and result: True",
					"EventHandler triggered by + Events (EventTypes) with name: Test Name and result: True",
				}, Lines(log).Skip(5));
				Host.Run(3f);
				Assert.Equal(8, Lines(log).Length);

				// The performance test logs its start, the time of each step over its iterations, and its end
				new GameObject("Performance").AddComponent<EventPerformanceTest>().Iterations = 1000;
				Host.Step();
				string[] steps = { "Start", "Delegate += took ", "Delegate Call took ", "Delegate -= took ", "Action += took ", "Action Call took ", "Action -= took ", "End" };
				var timings = Lines(log).Skip(8).ToArray();
				Assert.Equal(steps.Length, timings.Length);
				Assert.All(steps.Zip(timings), step => Assert.StartsWith(step.First, step.Second));
			}
			finally
			{
				Console.SetOut(stdout);
			}
		}

		static string[] Lines(StringWriter log) => log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
	}
}
