// Stand-in for UnityEngine's Input, Touch, TouchPhase and KeyCode (the engine is not here).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
	}

	public enum KeyCode
	{
		None = 0,
		Space = 32,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
	}

	public struct Touch
	{
		internal Vector2 m_Position;
		internal TouchPhase m_Phase;
		internal int m_FingerId;

		public Vector2 position { get { return m_Position; } }
		public int fingerId { get { return m_FingerId; } }
		public TouchPhase phase { get { return m_Phase; } }
	}

	// The host queues what the player does, frame by frame: each frame of the game takes the next
	// queued frame of input, or nothing pressed once the queue is empty (the pointer stays where
	// it was). "Down" and "Up" compare a frame with the one before. Frames are counted by
	// Time.frameCount, so a gesture queued between two frames starts in the next one.
	public static class Input
	{
		class Frame
		{
			public Vector3? mousePosition;
			public bool mouseHeld;
			public KeyCode key;
			public Touch[] touches = new Touch[0];
		}

		static readonly Queue<Frame> queued = new Queue<Frame>();
		static Frame current = new Frame();
		static Frame previous = new Frame();
		static Vector3 pointer;
		static int frame = -1;

		static GameObject mouseDownOn;

		static Input()
		{
			Engine.ResetHooks.Add(Clear);
			Engine.UpdateHooks.Add(SendMouseEvents);
		}

		// OnMouseDown to the collider's object under the pointer, seen from the main camera, as the
		// button goes down; OnMouseUp to that object as it goes up.
		static void SendMouseEvents()
		{
			if (GetMouseButtonDown(0))
			{
				Camera cam = Camera.main;
				Ray ray = cam != null ? cam.ScreenPointToRay(mousePosition) : new Ray();
				RaycastHit hit;
				mouseDownOn = cam != null && Physics.Raycast(ray.origin, ray.direction, out hit, cam.farClipPlane) ? hit.collider.gameObject : null;
				if (mouseDownOn != null)
					mouseDownOn.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			}
			if (GetMouseButtonUp(0) && mouseDownOn != null)
			{
				GameObject go = mouseDownOn;
				mouseDownOn = null;
				go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
			}
		}

		// A key held for one frame.
		public static void QueueKey(KeyCode key)
		{
			Sync();
			queued.Enqueue(new Frame { key = key });
			queued.Enqueue(new Frame());
		}

		// The mouse button (and one finger) pressed at a point and released there the next frame.
		public static void QueueTap(Vector2 position)
		{
			QueueSwipe(position, position, 1);
		}

		// The mouse button (and one finger) pressed at from, dragged evenly and released at to,
		// frames frames later.
		public static void QueueSwipe(Vector2 from, Vector2 to, int frames)
		{
			Sync();
			if (frames < 1)
				frames = 1;
			Vector2 last = from;
			for (int i = 0; i <= frames; i++)
			{
				Vector2 at = Vector2.Lerp(from, to, (float)i / frames);
				Touch touch = new Touch();
				touch.m_Position = at;
				touch.m_Phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : at == last ? TouchPhase.Stationary : TouchPhase.Moved;
				queued.Enqueue(new Frame { mousePosition = at, mouseHeld = i < frames, touches = new Touch[] { touch } });
				last = at;
			}
			queued.Enqueue(new Frame());
		}

		// Drops whatever is queued and releases everything.
		public static void Clear()
		{
			queued.Clear();
			mouseDownOn = null;
			current = new Frame();
			previous = new Frame();
			frame = Time.frameCount;
		}

		// Catches up with the frames that passed since the last look.
		static void Sync()
		{
			int now = Time.frameCount;
			if (frame < 0 || now < frame)
				frame = now;
			while (frame < now)
			{
				frame++;
				previous = current;
				current = queued.Count > 0 ? queued.Dequeue() : new Frame();
				if (current.mousePosition.HasValue)
					pointer = current.mousePosition.Value;
			}
		}

		public static Vector3 mousePosition
		{
			get
			{
				Sync();
				return pointer;
			}
		}

		// Only the left button (0) is ever pressed.
		public static bool GetMouseButtonDown(int button)
		{
			Sync();
			return button == 0 && current.mouseHeld && !previous.mouseHeld;
		}

		public static bool GetMouseButtonUp(int button)
		{
			Sync();
			return button == 0 && !current.mouseHeld && previous.mouseHeld;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			Sync();
			return key != KeyCode.None && current.key == key && previous.key != key;
		}

		public static int touchCount
		{
			get
			{
				Sync();
				return current.touches.Length;
			}
		}

		public static Touch[] touches
		{
			get
			{
				Sync();
				return (Touch[])current.touches.Clone();
			}
		}
	}
}
