using UnityEngine;

namespace TLUtilities
{
	/// <summary>
	/// A card of the ScrollableList: its frame id in MenuUIFrames and what a tap on it does once it
	/// is centred.
	/// </summary>
	public abstract class ListCard
	{
		protected ScrollableList p_list;
		public int frame;
		public bool locked;
		public int spriteId = -1;

		protected ListCard(ScrollableList _list, int _frame)
		{
			p_list = _list;
			frame = _frame;
		}

		public abstract void activate();
	}

	public class BriefingCard : ListCard
	{
		public BriefingCard(ScrollableList _list) : base(_list, 26)
		{
		}

		public override void activate()
		{
			p_list.scene.briefingStateSelected();
		}
	}

	public class BuyFullGameCard : ListCard
	{
		public BuyFullGameCard(ScrollableList _list) : base(_list, 74)
		{
		}

		public override void activate()
		{
			p_list.scene.customBriefingSelected();
		}
	}

	/// <summary>
	/// A mode's card: Enabled and TrialEnabled start the mode, Locked opens the full-game offer.
	/// </summary>
	public class LevelCard : ListCard
	{
		private const string TEXT_LOCKED = "This mode opens\nin the full game.";

		private Modes m_mode;

		public LevelCard(ScrollableList _list, Modes _mode, CardState _state) : this(_list, _mode, -1, _state)
		{
		}

		/// <summary>
		/// A frame of -1 is the mode's own.
		/// </summary>
		public LevelCard(ScrollableList _list, Modes _mode, int _frame, CardState _state) : base(_list, _frame != -1 ? _frame : modeFrame(_mode))
		{
			m_mode = _mode;
			locked = _state == CardState.Locked;
		}

		public override void activate()
		{
			if (locked)
			{
				p_list.scene.customBriefingSelected(CustomBriefingOptions.Default, TEXT_LOCKED);
			}
			else
			{
				p_list.scene.levelSelected(m_mode);
			}
		}

		private static int modeFrame(Modes _mode)
		{
			switch (_mode)
			{
			case Modes.Phantom:			return 28;
			case Modes.FatLady:			return 71;
			case Modes.RoyalRumble:		return 72;
			case Modes.Powerups:		return 73;
			case Modes.LastManStanding:	return 76;
			default:					return 27;
			}
		}
	}
}
