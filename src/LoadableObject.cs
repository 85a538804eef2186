/*
 * Base for objects that are read from the database lazily. An ID below zero marks a new object,
 * and Load runs the subclass doLoad only for existing objects; EnsureLoaded makes that happen
 * once. Save runs doSave only when the object is dirty or new, then clears both flags.
 */
namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// This class manages whether an object has been loaded from the database
	/// </summary>
	public class LoadableObject
	{
		private bool m_Loaded = false;
		protected bool isDirty = false;
		private bool m_isNewObject;
		public int ID;

		protected bool isNewObject
		{
			get{ return m_isNewObject; }
			set{ m_isNewObject = value;}
		}

		protected virtual void doSave()
		{
		}

		protected virtual void CompleteConstruction()
		{
		}

		protected virtual void Construct(int anID)
		{
			m_Loaded = false;
			ID = anID;
			// The default constructor passes -1, so an object built without an ID counts as new.
			m_isNewObject = ID < 0;
			CompleteConstruction();
		}

		protected virtual void IdChanged()
		{
		}

		public void ProvideID(int newID, bool newIsNewObject)
		{
			m_isNewObject = newIsNewObject;
			ID = newID;
			IdChanged();
		}

		public void ProvideNewID(int newID)
		{
			// Only a new object takes a different ID; for an existing object, or the same ID,
			// nothing happens and IdChanged is not called.
			if( (isNewObject) && (ID != newID) ) ProvideID(newID, true);
		}

		public void Save()
		{
			if( isDirty || isNewObject )
			{
				doSave();
				isDirty = false;
				m_isNewObject = false;
			}
		}

		public LoadableObject()
		{
			Construct(-1);
		}

		public LoadableObject(int anID)
		{
			Construct(anID);
		}

        protected virtual void doLoad()
        {
        }

        public void Load()
        {
            if (!isNewObject)
            {
                doLoad();
                isDirty = false;
            }
        }

        public void EnsureLoaded()
        {
            if (!Loaded)
            {
                Load();
                // Loaded becomes true even for a new object whose Load did nothing, so later reads
                // never query the database for it.
                m_Loaded = true;
            }
        }

        public bool Loaded
        {
            get { return m_Loaded; }
        }
	}
}
