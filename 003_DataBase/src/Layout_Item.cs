/*
 * Stores rectangles that belong to a layout in the Layout_Item table: each row keeps its own ID,
 * the owning Layout_ID, and the left-top and right-bottom corners as floats. Inserir, Alterar and
 * Deletar build their parameters from the current properties through PrepareParams. Deletar(int),
 * DeletarLayout and the select methods instead take an integer and concatenate it into the SQL.
 * Selecionar_Layout and DeletarLayout act on all items of one layout at once, and the select
 * results are ordered by id and then layout_id.
 */
using System.Collections.Generic;
using System.Data;

namespace DataBase
{
    public class Layout_Item : DataBase
    {
        private int _id;
        private int _layout_id;
        /// <summary>
        /// The four coordinates give a rectangle by its left-top and right-bottom corners; the
        /// class stores them as given, without checking their order.
        /// </summary>
        private float _lefttopx;
        private float _lefttopy;
        private float _rightbottomx;
        private float _rightbottomy;

        public Layout_Item() { }

        public Layout_Item(int id, int layout_id,float lefttopx, float lefttopy, float rightbottomx, float rightbottomy)
        {
            this.ID = id;
            this.Layout_ID = layout_id;
            this.LeftTopX = lefttopx;
            this.LeftTopY = lefttopy;
            this.RightBottomX = rightbottomx;
            this.RightBottomY = rightbottomy;
        }

        public int ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        public int Layout_ID
        {
            get
            {
                return _layout_id;
            }
            set
            {
                _layout_id = value;
            }
        }
        public float LeftTopX
        {
            get
            {
                return _lefttopx;
            }
            set
            {
                _lefttopx = value;
            }
        }
        public float LeftTopY
        {
            get
            {
                return _lefttopy;
            }
            set
            {
                _lefttopy = value;
            }
        }
        public float RightBottomX
        {
            get
            {
                return _rightbottomx;
            }
            set
            {
                _rightbottomx = value;
            }
        }
        public float RightBottomY
        {
            get
            {
                return _rightbottomy;
            }
            set
            {
                _rightbottomy = value;
            }
        }


        public int Alterar()
        {
            List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();
            PrepareParams(ref fbParam);
            // layout_id is part of the SET list, so changing Layout_ID before calling this moves
            // the item to another layout.
            return base.ExecNonQuery("Update Layout_item set layout_id=@layout_id, lefttopx=@lefttopx, lefttopy=@lefttopy, rightbottomx=@rightbottomx, rightbottomy=@rightbottomy  where id=@id", false, fbParam);
        }

        public int Deletar()
        {
            List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();
            PrepareParams(ref fbParam);
            return base.ExecNonQuery("Delete from Layout_Item  where id=@id", false, fbParam);
        }

        /// <summary>
        /// Deletes by the id given, independently of this object's properties.
        /// </summary>
        public int Deletar(int Layout_Item_id)
        {
            return base.ExecNonQuery("Delete from Layout_Item  where id=" + Layout_Item_id, false, null);
        }

        /// <summary>
        /// Removes every item whose layout_id matches; for example, DeletarLayout(3) clears all
        /// rectangles of layout 3 and returns whatever ExecNonQuery reports.
        /// </summary>
        public int DeletarLayout(int Layout_id)
        {
            return base.ExecNonQuery("Delete from Layout_Item  where layout_id=" + Layout_id, false, null);
        }

        public int Inserir()
        {
            List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam = new List<FirebirdSql.Data.FirebirdClient.FbParameter>();

            PrepareParams(ref fbParam);

            // The ID column is left out, so the database supplies it; unlike Layout.Inserir, this
            // object's ID is not read back after the insert.
            return base.ExecNonQuery("Insert into Layout_Item (layout_id, lefttopx, lefttopy, rightbottomx, rightbottomy) values (@layout_id, @lefttopx, @lefttopy, @rightbottomx, @rightbottomy)", false, fbParam);
        }

        public DataView Selecionar(int ID_Layout_Item)
        {
            string Query = "select *  from Layout_item  where id = " + ID_Layout_Item + " order by id, layout_id";

            return GetDataView(Query, false, null);
        }

        public DataView Selecionar()
        {
            string Query = "select *  from Layout_item  order by id, layout_id";

            return GetDataView(Query, false, null);
        }

        /// <summary>
        /// Returns all items of one layout, ordered by id.
        /// </summary>
        public DataView Selecionar_Layout(int Layout_ID)
        {
            string Query = "select *  from Layout_item  where layout_id = " + Layout_ID + " order by id, layout_id";

            return GetDataView(Query, false, null);
        }


        private void PrepareParams(ref  List<FirebirdSql.Data.FirebirdClient.FbParameter> fbParam)
        {
            fbParam.Clear();
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            // Only ID is mapped from 0 to NULL; Layout_ID and the coordinates are sent as they
            // are, including 0.
            if (this.ID == 0)
                fbParam[fbParam.Count - 1].Value = null;
            else
                fbParam[fbParam.Count - 1].Value = this.ID;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@layout_id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            fbParam[fbParam.Count - 1].Value = this.Layout_ID;
            // FbDbType.Float matches the single-precision float properties.
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@lefttopx", FirebirdSql.Data.FirebirdClient.FbDbType.Float));
            fbParam[fbParam.Count - 1].Value = this.LeftTopX;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@lefttopy", FirebirdSql.Data.FirebirdClient.FbDbType.Float));
            fbParam[fbParam.Count - 1].Value = this.LeftTopY;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@rightbottomx", FirebirdSql.Data.FirebirdClient.FbDbType.Float));
            fbParam[fbParam.Count - 1].Value = this.RightBottomX;
            fbParam.Add(new FirebirdSql.Data.FirebirdClient.FbParameter("@rightbottomy", FirebirdSql.Data.FirebirdClient.FbDbType.Float));
            fbParam[fbParam.Count - 1].Value = this.RightBottomY;
        
        }
    }
}
