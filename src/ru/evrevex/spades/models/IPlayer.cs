/*
 * Player contract: settable name and avatar, read-only player type, widgets keyed by WidgetTypes,
 * and a Refresh taking any arguments.
 */
using System.Collections.Generic;

namespace ru.evrevex.spades.models
{
	public interface IPlayer
	{
		string Name { get; set; }
		string Avatar { get; set; }
		PlayerTypes PlayerType { get; }
		Dictionary<WidgetTypes, IWidget> Widgets { get; }

		void Refresh(params object[] args);
	}
}
