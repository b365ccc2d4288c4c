/*
 * Checks the order of events that EventManager, StateMachine and Timer produce. One Listener class
 * serves as both event listener and state. Every instance appends to the same m_heard list, so one
 * assertion shows the order of everything that happened.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests
{
	private class Listener : IListenerDispatcher, IState
	{
		public List<string> heard;
		public string name;
		public Action<Listener> onEvent;

		public void handleEvent(int _eventIndex)
		{
			// Listeners get an index into EventManager.m_events and read the message and int from
			// it there.
			CEvent e = EventManager.m_events[_eventIndex];
			heard.Add(name + ":" + e.m_message + ":" + e.m_int);
			onEvent?.Invoke(this);
		}

		public void enter(IStatedObject _parent) { heard.Add("enter " + name); }
		public void execute() { heard.Add("execute " + name); }
		public void exit() { heard.Add("exit " + name); }
	}

	private List<string> m_heard = new List<string>();

	public CoreTests()
	{
		World.reset();
	}

	private Listener listener(string _name, TLEventType _type)
	{
		Listener l = new Listener { heard = m_heard, name = _name };
		EventManager.addEventListener(l, _type);
		return l;
	}

	[Fact]
	public void delayedEventsArriveAfterTheirDelayInOrder()
	{
		listener("a", TLEventType.Scene);
		EventManager.dispatchDelayedEvent(TLEventType.Scene, "late", 2, 0f, Vector3.zero, 0.4f);
		// "early" is dispatched second but has the shorter delay (0.35 against 0.4), so it arrives
		// first. Neither has arrived after 20 frames.
		EventManager.dispatchDelayedEvent(TLEventType.Scene, "early", 1, 0f, Vector3.zero, 0.35f);
		for (int frame = 0; frame < 20; frame++)
		{
			EventManager.update();
			Player.runFrame();
		}
		Assert.Empty(m_heard);
		for (int frame = 0; frame < 10; frame++)
		{
			EventManager.update();
			Player.runFrame();
		}
		Assert.Equal(new[] { "a:early:1", "a:late:2" }, m_heard);
	}

	[Fact]
	public void listenersRemovedWhileHandlingDoNotBreakTheDispatch()
	{
		Listener first = listener("first", TLEventType.State);
		Listener second = listener("second", TLEventType.State);
		Listener third = listener("third", TLEventType.State);
		first.onEvent = l => EventManager.removeEventListeners(l);
		// During "one", the first listener removes itself and the second removes the third. The
		// third never hears anything, and "two" reaches only the second.
		second.onEvent = l => EventManager.removeEventListeners(third);
		EventManager.dispatchEvent(TLEventType.State, "one");
		EventManager.dispatchEvent(TLEventType.State, "two");
		Assert.Equal(new[] { "first:one:0", "second:one:0", "second:two:0" }, m_heard);
	}

	[Fact]
	public void changingStateExitsTheOldBeforeEnteringTheNew()
	{
		StateMachine machine = new StateMachine(null);
		Listener a = new Listener { heard = m_heard, name = "a" };
		Listener b = new Listener { heard = m_heard, name = "b" };
		machine.changeState(a);
		machine.changeState(b);
		// The first changeState only enters a. The second exits a before entering b. One update
		// then executes only b.
		machine.update();
		Assert.Equal(new[] { "enter a", "exit a", "enter b", "execute b" }, m_heard);
		Assert.Same(b, machine.getCurrentState());
	}

	[Fact]
	public void timerFiresOnceAfterItsTimeAndNotAfterResetClear()
	{
		Timer timer = Timer.create();
		int fired = 0;
		timer.setTimer(0.5f, () => fired++);
		World.frames(25);
		Assert.Equal(0, fired);
		World.frames(40);
		Assert.Equal(1, fired);
		timer.setTimer(0.1f, () => fired++);
		// resetClear cancels the pending 0.1-second callback, so the count stays at the one firing
		// from the 0.5-second timer.
		timer.resetClear();
		World.frames(20);
		Assert.Equal(1, fired);
	}
}
