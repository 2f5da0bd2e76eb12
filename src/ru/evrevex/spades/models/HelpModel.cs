/*
 * Base help entry holding a HelpTypes kind and a CategoryTypes category, both fixed at
 * construction; subclasses add their content fields.
 */
using System;

namespace ru.evrevex.spades.models {
	public class HelpModel : IHelp
	{
		private HelpTypes type;
		private CategoryTypes category;

		public HelpModel (HelpTypes t, CategoryTypes c) {
			type = t;
			category = c;
		}

		public HelpTypes Type {
			get {
				return type;
			}
		}

		public CategoryTypes Category {
			get {
				return category;
			}
		}

	}
}
