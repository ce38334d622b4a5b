using System.Collections.Generic;

namespace DataClient
{
    /// <summary>
    /// A broker of the data service with the symbols it offers, in the order the broker list gave them.
    /// </summary>
    internal class Broker
    {
        private string name;
        private int id;
        private List<Symbol> symbolList;

        #region Properties

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public List<Symbol> SymbolList
        {
            get { return symbolList; }
        }

        #endregion

        #region Constructor

        public Broker()
        {
            Name = "";
            ID = -1;
            symbolList = new List<Symbol>();
        }

        #endregion
    }
}
