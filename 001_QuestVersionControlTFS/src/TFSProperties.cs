/*
 * Holds five values remembered from the last session, with copying and value comparison. Clone
 * builds a new instance by assigning each private field directly. Equals treats two instances as
 * equal only when all five fields match.
 */
using System;

namespace Quest.VersionControl.TFS
{
    /// <summary>
    /// Serializable lets runtime serializers persist all five private fields, including a null
    /// workspace name.
    /// </summary>
    [Serializable]
    public class TFSProperties : ICloneable
    {
        #region Private Members
        /// <summary>
        /// Starts as null, unlike the string fields below, which start empty; Equals treats a fresh
        /// instance and one with an empty workspace name as different.
        /// </summary>
        private string workspaceName = null;
        private string lastAction = string.Empty;
        private string lastProject = string.Empty;
        private string lastQuery = string.Empty; // last query
        private bool lastLinkChecked = false;
        #endregion // Private Members

        #region Properties
        public string LastAction
        {
            get { return lastAction; }
            set { lastAction = value; }
        }

        public string LastProject
        {
            get { return lastProject; }
            set { lastProject = value; }
        }

        public string LastQuery
        {
            get { return lastQuery; }
            set { lastQuery = value; }
        }

        public bool LastLinkChecked
        {
            get { return lastLinkChecked; }
            set { lastLinkChecked = value; }
        }

        public string WorkspaceName
        {
            get { return workspaceName; }
            set { workspaceName = value; }
        }
        #endregion

        #region ICloneable Members
        public object Clone()
        {
            // Fields are assigned directly rather than through the properties; later setter calls
            // on either instance replace references and do not affect the other.
            TFSProperties p = new TFSProperties();
            p.workspaceName = this.workspaceName;
            p.lastAction = this.lastAction;
            p.lastProject = this.lastProject;
            p.lastQuery = this.lastQuery;
            p.lastLinkChecked = this.lastLinkChecked;
            return p;
        }

        public override bool Equals(object obj)
        {
            // as yields null for null or any other type, so those cases return false without
            // throwing.
            TFSProperties p = obj as TFSProperties;

            if (p == null)
                return false;

            // String == compares ordinal values, so "Get" and "get" make the instances unequal.
            if ((this.lastAction == p.lastAction) &&
                (this.lastLinkChecked == p.lastLinkChecked) &&
                (this.lastProject == p.lastProject) &&
                (this.lastQuery == p.lastQuery) &&
                (this.workspaceName == p.workspaceName))
                return true;
            else
                return false;
        }

        public override int GetHashCode()
        {
            // Built from the same five fields that Equals compares, so equal instances hash alike.
            int hash = lastLinkChecked.GetHashCode();
            foreach (string s in new string[] { workspaceName, lastAction, lastProject, lastQuery })
                hash = unchecked(hash * 31 + (s == null ? 0 : s.GetHashCode()));
            return hash;
        }
        #endregion        
    }
}
