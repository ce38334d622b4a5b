/*
 * Holds a code, an integer ID, a begin and end date, and two flags (AllowTick, AllowM1) as one
 * mutable record, with each property passing straight through to its backing field. The
 * parameterless constructor fills in defaults.
 */
using System;
using System.Runtime.Serialization.Json;

namespace DataClient
{
    internal class Symbol
    {
        private string code;
        private int id;
        private System.DateTime beginDate;
        private System.DateTime endDate;
        private bool allowTick;
        private bool allowM1;

        #region Properties

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public System.DateTime BeginDate
        {
            get { return beginDate; }
            set { beginDate = value; }
        }
        public System.DateTime EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }

        public bool AllowTick
        {
            get { return allowTick; }
            set { allowTick = value; }
        }

        public bool AllowM1
        {
            get { return allowM1; }
            set { allowM1 = value; }
        }

        #endregion

        #region Constructor

        public Symbol()
        {
            this.Code = "";
            // The -1 default differs from int's zero, so a symbol whose ID was never assigned can
            // be told apart from one set to 0.
            ID = -1;
            // DateTime.Today carries a zero time of day, so both dates start equal at local
            // midnight rather than at DateTime.MinValue.
            BeginDate = DateTime.Today;
            EndDate = DateTime.Today;
            AllowTick = false;
            AllowM1 = false;
        }

        #endregion
    }
}
