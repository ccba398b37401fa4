/*
 * Holds an analytics item type and item id pair. Empty yields a pair of nulls, which IsValid
 * rejects because both fields must be non-empty.
 */
namespace GalraLio.MyGym.Core.Analytics {
	public class MoneyInfo {
		public string itemType { get; private set; }
		public string itemId { get; private set; }
		public MoneyInfo(string itemType, string itemId) {
			this.itemType = itemType;
			this.itemId = itemId;
		}
		public static MoneyInfo Empty {
			get {
				return new MoneyInfo(null, null);
			}
		}
		
		public bool IsValid {
			get {
				return !string.IsNullOrEmpty(itemType) && !string.IsNullOrEmpty(itemId);
			}
		}

		public override string ToString() {
			return string.Format("{0} : {1}", itemType, itemId);
		}
	}
}
