// Job test J21: the code book's examples, each put on an object in an empty world, do what their comments say.
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Loke.Tests
{
	public class CodeBookJobTests
	{
		[Fact]
		public void CodeBookExamplesDeliverTheirEventsAndLogWhatTheyReceive()
		{
			// Log lines pile up over the whole test, so each later check skips the lines of the
			// examples before it.
			World.Empty();
			using var log = new Log();
			// The OpenDoor listener hears the first trigger only: it unsubscribes before the second
			new GameObject("Door").AddComponent<EventControllerExample>();
			Host.Step();
			Assert.Equal(new[] { "0.99" }, log.Lines());

			// A character with its data listens to the three kinds of events, fired two seconds in
			var data = ScriptableObject.CreateInstance<ScriptableObjectExample>();
			data.name = "Character data";
			data.MyNumber = 7;
			data.MyFloat = 1.5f;
			data.MyBool = true;
			new GameObject("Events").AddComponent<EventTypes>();
			new GameObject("Character").AddComponent<CharacterExample>().Set("data", data);
			Host.Step();
			// Skip(1) passes over the door's "0.99" line.
			Assert.Equal(new[] { "ScriptableObject data for Character data", "MyNumber: 7", "MyBool: True", "MyFloat: 1.5" }, log.Lines().Skip(1));
			Host.Run(1.9f);
			// Still five lines at 1.9 s: nothing fires before the two seconds are up.
			Assert.Equal(5, log.Lines().Length);
			Host.Run(0.2f);
			Assert.Equal(new[]
			{
				"Custom delegate event triggered with name: Test Name and result: True",
				"Action triggered with name: Test Name and result: True",
				"EventHandler triggered by + Events (EventTypes) with name: Test Name and result: True",
			}, log.Lines().Skip(5));
			// Still eight lines three seconds on, so the three events fire once only.
			Host.Run(3f);
			Assert.Equal(8, log.Lines().Length);

			// The performance test logs its start, the time of each step over its iterations, and its end
			new GameObject("Performance").AddComponent<EventPerformanceTest>().Iterations = 1000;
			Host.Step();
			string[] steps = { "Start", "Delegate += took ", "Delegate Call took ", "Delegate -= took ", "Action += took ", "Action Call took ", "Action -= took ", "End" };
			// The eight lines so far are the door's one, the data's four and the events' three.
			var timings = log.Lines().Skip(8).ToArray();
			Assert.Equal(steps.Length, timings.Length);
			Assert.All(steps.Zip(timings), step => Assert.StartsWith(step.First, step.Second));
			// The time is the last word of the line, read with the invariant culture so the
			// decimal point parses on any machine culture.
			var took = timings.Skip(1).Take(6).Select(line => float.Parse(line.Substring(line.LastIndexOf(' ') + 1), System.Globalization.CultureInfo.InvariantCulture)).ToArray();
			// One step alone may time at zero, so only some step must show a time.
			Assert.Contains(took, time => time > 0f);
			new GameObject("No iterations").AddComponent<EventPerformanceTest>(); // with no handler added it still logs each step
			Host.Step();
			// Skip(16) adds the first test's eight lines; each line is mapped to the step it
			// starts with, so order and count are checked but not the times.
			Assert.Equal(steps, log.Lines().Skip(16).Select(line => steps.FirstOrDefault(line.StartsWith)));

			// A body that falls onto the box logs the collision's enter, and its exit when it leaves
			var box = new GameObject("Box");
			box.AddComponent<BoxCollider>();
			box.AddComponent<CollisionExample>();
			var body = new GameObject("Body");
			body.AddComponent<BoxCollider>();
			body.AddComponent<Rigidbody>();
			// The body starts three units up, clear of the box; moving it to zero makes them
			// touch, and back up parts them.
			body.transform.position = new Vector3(0f, 3f, 0f);
			Host.Run(0.1f);
			body.transform.position = Vector3.zero;
			Host.Run(0.1f);
			body.transform.position = new Vector3(0f, 3f, 0f);
			Host.Run(0.1f);
			Assert.Equal(new[] { "Collision Enter", "Collision Exit" }, log.Lines("Collision"));
		}
	}
}
