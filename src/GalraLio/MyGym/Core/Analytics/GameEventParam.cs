/*
 * One named value attached to an analytics game event; it cannot change after construction, and
 * ToString prints "Name: Value".
 */
namespace GalraLio.MyGym.Core.Analytics {
	public class GameEventParam {
		public string Name { get; private set; }
		public object Value { get; private set; }

		public GameEventParam(string name, object value) {
			Name = name;
			Value = value;
		}

		public override string ToString() {
			return string.Format("{0}: {1}", Name, Value);
		}
	}
}
