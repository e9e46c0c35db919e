/*
 * Prepares data and column settings for Stimulsoft-based reports: it converts sort flags into a
 * flat direction/column array, marks or adds `ReportCell` entries so they act as hidden group-by
 * cells, and turns typed lists into `DataTable`s through `TypeDescriptor`. `BaseUrl`, `UsePrinter`
 * and `CurrentCultureInfo` are static, so they are shared by every instance. Each call to the
 * constructor replaces `BaseUrl` for all of them. The sort, grouping and table methods do not read
 * any of this state; they work only on their arguments.
 */
using OBRILIA.ReportHelper.Base;
using Stimulsoft.Base.Drawing;
using Stimulsoft.Report.Components;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;

namespace OBRILIA.ReportHelper
{
    public class BaseReport
    {
        /// <summary>
        /// Per-instance token, assigned in the constructor and visible only inside this assembly.
        /// </summary>
        internal string TokenSelf;
        public static string BaseUrl;
        public BaseReport(string token, string baseUrl)
        {
            TokenSelf = token;
            // Because `BaseUrl` is static, the most recently constructed instance decides the
            // value every other instance sees.
            BaseUrl = baseUrl;
        }

        /// <summary>
        /// Static settings shared process-wide; nothing here assigns them, so callers must set them
        /// before any code that reads them.
        /// </summary>
        public static bool UsePrinter { get; set; }
        public static CultureInfo CurrentCultureInfo { get; set; }

        /// <summary>
        /// Builds a flat array of alternating direction and column entries, in the fixed order
        /// `EmpNo`, `SecNo`, `Date`, `NationalId`, `NameFamily`, `FamilyName`, whatever order the
        /// flags were combined in. For example, `EmpNo|Date` with ascending gives
        /// `["ASC","Emp_No","ASC","Date"]`. Each direction precedes its column, and every column
        /// gets the same direction. With no matching flags the result is an empty array.
        /// </summary>
        public string[] CreateSort(OrderByEnum reportsOrderByItem, bool isAscending)
        {
            var ordering = new List<string>();
            // One direction string is computed once and reused for every selected column.
            var order = isAscending ? "ASC" : "DESC";
            if (reportsOrderByItem.HasFlag(OrderByEnum.EmpNo))
            {
                ordering.Add(order);
                ordering.Add("Emp_No");
            }

            if (reportsOrderByItem.HasFlag(OrderByEnum.SecNo))
            {
                ordering.Add(order);
                ordering.Add("Sec_No");
            }

            if (reportsOrderByItem.HasFlag(OrderByEnum.Date))
            {
                ordering.Add(order);
                ordering.Add("Date");
            }

            if (reportsOrderByItem.HasFlag(OrderByEnum.NationalId))
            {
                ordering.Add(order);
                ordering.Add("NationalId");
            }

            if (reportsOrderByItem.HasFlag(OrderByEnum.NameFamily))
            {
                ordering.Add(order);
                // The `NameFamily` flag sorts on the column named "Name", not "NameFamily".
                ordering.Add("Name");
            }

            if (reportsOrderByItem.HasFlag(OrderByEnum.FamilyName))
            {
                ordering.Add(order);
                ordering.Add("FamilyName");
            }

            return ordering.ToArray();
        }

        /// <summary>
        /// Turns the column chosen by `reportsGroupByItem` into a hidden group-by cell, mutating
        /// the passed list in place. The first cell whose `DataBoundName` matches is hidden,
        /// flagged as a group entity and given the page-break setting. If no cell matches, a new
        /// hidden group cell with width 5 is appended. Values of `GroupByEnum` that no case handles
        /// leave the list untouched.
        /// </summary>
        public static void SetGroupCell(ref List<ReportCell> reportCells, GroupByEnum reportsGroupByItem, bool pageBreakAfterPerInfo, StiGroupSortDirection groupSortDirection = default(StiGroupSortDirection), StiTextHorAlignment groupHorAlignment = StiTextHorAlignment.Right)
        {
            ReportCell tempReportCell;
            switch (reportsGroupByItem)
            {

                case GroupByEnum.Date:
                    tempReportCell = reportCells.FirstOrDefault(c => c.DataBoundName.Equals("PersianDate"));
                    if (tempReportCell != null)
                    {
                        tempReportCell.NotShowInReport = true;
                        tempReportCell.IsGroupByEntity = true;
                        tempReportCell.PageBreakAfterPerInfo = pageBreakAfterPerInfo;
                    }
                    else
                    {
                        reportCells.Add(new ReportCell
                        {
                            DataBoundName = "PersianDate",
                            Width = 5,
                            NotShowInReport = true,
                            IsGroupByEntity = true,
                            PageBreakAfterPerInfo = pageBreakAfterPerInfo
                        });
                    }

                    break;
                // Employee grouping displays `NameFamily` but groups on `GroupByDataBoundName`
                // "Emp_No", so employees who share a name stay in separate groups.
                // `groupSortDirection` is applied only in this case.
                case GroupByEnum.Employee:
                    tempReportCell = reportCells.FirstOrDefault(c => c.DataBoundName.Equals("NameFamily"));
                    if (tempReportCell != null)
                    {
                        tempReportCell.NotShowInReport = true;
                        tempReportCell.IsGroupByEntity = true;
                        tempReportCell.GroupByDataBoundName = "Emp_No";
                        tempReportCell.GroupSortDirection = groupSortDirection;
                        tempReportCell.PageBreakAfterPerInfo = pageBreakAfterPerInfo;
                        // The `Emp_No` cell is hidden only when a `NameFamily` cell already
                        // existed; the appended-cell branch below does not look for `Emp_No`.
                        tempReportCell = reportCells.FirstOrDefault(c => c.DataBoundName.Equals("Emp_No"));
                        if (tempReportCell != null)
                        {
                            tempReportCell.NotShowInReport = true;
                        }
                    }
                    else
                    {
                        reportCells.Add(new ReportCell
                        {
                            DataBoundName = "NameFamily",
                            Width = 5,
                            GroupByDataBoundName = "Emp_No",
                            NotShowInReport = true,
                            IsGroupByEntity = true,
                            GroupSortDirection = groupSortDirection,
                            PageBreakAfterPerInfo = pageBreakAfterPerInfo
                        });
                    }

                    break;

                case GroupByEnum.Meal:
                    tempReportCell = reportCells.FirstOrDefault(c => c.DataBoundName.Equals("MealTitle"));
                    if (tempReportCell != null)
                    {
                        tempReportCell.NotShowInReport = true;
                        tempReportCell.IsGroupByEntity = true;
                        tempReportCell.PageBreakAfterPerInfo = pageBreakAfterPerInfo;
                    }
                    else
                    {
                        reportCells.Add(new ReportCell
                        {
                            DataBoundName = "MealTitle",
                            Width = 5,
                            NotShowInReport = true,
                            IsGroupByEntity = true,
                            PageBreakAfterPerInfo = pageBreakAfterPerInfo
                        });
                    }

                    break;
                case GroupByEnum.Term:

                    tempReportCell = reportCells.FirstOrDefault(c => c.DataBoundName.Equals("TermTitle"));
                    if (tempReportCell != null)
                    {

                        tempReportCell.NotShowInReport = true;
                        tempReportCell.IsGroupByEntity = true;
                        tempReportCell.PageBreakAfterPerInfo = pageBreakAfterPerInfo;

                    }
                    else
                    {

                        reportCells.Add(new ReportCell
                        {
                            DataBoundName = "TermTitle",
                            Width = 5,
                            NotShowInReport = true,
                            IsGroupByEntity = true,
                            PageBreakAfterPerInfo = pageBreakAfterPerInfo
                        });
                    }

                    break;
                // The combined date-and-term title becomes the group cell. The separate
                // `PersianDate` and `TermTitle` cells are only hidden, not marked as group
                // entities, so their values do not also show as ordinary columns.
                case GroupByEnum.PersianDateAndTerm:


                    tempReportCell = reportCells.FirstOrDefault(c => c.DataBoundName.Equals("PersianDateAndTermTitle"));
                    if (tempReportCell != null)
                    {

                        tempReportCell.NotShowInReport = true;
                        tempReportCell.IsGroupByEntity = true;
                        tempReportCell.PageBreakAfterPerInfo = pageBreakAfterPerInfo;
                    }
                    else
                    {

                        reportCells.Add(new ReportCell
                        {
                            DataBoundName = "PersianDateAndTermTitle",
                            Width = 5,
                            NotShowInReport = true,
                            IsGroupByEntity = true,
                            PageBreakAfterPerInfo = pageBreakAfterPerInfo
                        });
                    }

                    // These lookups run whether the combined cell was found or appended; a missing
                    // `PersianDate` or `TermTitle` cell is simply skipped.
                    tempReportCell = reportCells.FirstOrDefault(c => c.DataBoundName.Equals("PersianDate"));
                    if (tempReportCell != null)
                    {
                        tempReportCell.NotShowInReport = true;

                    }
                    tempReportCell = reportCells.FirstOrDefault(c => c.DataBoundName.Equals("TermTitle"));
                    if (tempReportCell != null)
                    {
                        tempReportCell.NotShowInReport = true;
                    }
                    break;
                case GroupByEnum.Time:
                    tempReportCell = reportCells.FirstOrDefault(c => c.DataBoundName.Equals("Time"));
                    if (tempReportCell != null)
                    {
                        tempReportCell.NotShowInReport = true;
                        tempReportCell.IsGroupByEntity = true;
                        tempReportCell.PageBreakAfterPerInfo = pageBreakAfterPerInfo;
                    }
                    else
                    {
                        reportCells.Add(new ReportCell
                        {
                            DataBoundName = "Time",
                            Width = 5,
                            NotShowInReport = true,
                            IsGroupByEntity = true,
                            PageBreakAfterPerInfo = pageBreakAfterPerInfo
                        });
                    }
                    break;
            }
        }

        /// <summary>
        /// Creates an empty table with one column per property that `TypeDescriptor` reports for
        /// `T`, in descriptor order. Nullable property types are unwrapped to their underlying type
        /// because `DataColumn` does not accept `Nullable&lt;&gt;` types. For example, `int? Age`
        /// becomes an `Age` column of type `Int32`. The schema comes from `T` alone, so an empty
        /// list still yields all the columns.
        /// </summary>
        static public DataTable CreateTableSchema<T>(IList<T> data)
        {
            var properties = TypeDescriptor.GetProperties(typeof(T));
            DataTable table = new DataTable();
            for (int i = 0; i < properties.Count; i++)
            {
                PropertyDescriptor prop = properties[i];

                if (prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                    table.Columns.Add(prop.Name, prop.PropertyType.GetGenericArguments()[0]);
                else
                {
                    table.Columns.Add(prop.Name, prop.PropertyType);
                }
            }

            return table;
        }
        static public DataTable ToDataTable<T>(IList<T> data)
        {
            // Values are read with the same descriptor collection, in the same order, used to
            // build the schema, so `values[i]` always lines up with column `i`.
            var properties = TypeDescriptor.GetProperties(typeof(T));
            DataTable table = CreateTableSchema(data);
            object[] values = new object[properties.Count];
            // The same array is refilled for each item, and each `Rows.Add` call builds a new row
            // from its current contents. An empty list returns a table with columns but no rows.
            foreach (T item in data)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = properties[i].GetValue(item);
                }
                table.Rows.Add(values);
            }
            return table;
        }
        /// <summary>
        /// Given a `List&lt;T&gt;` argument, C# overload resolution picks this overload over the
        /// `IList&lt;T&gt;` one. It produces the same columns and rows, but the table is named
        /// "runtimeTable" and the schema is built inline rather than through `CreateTableSchema`.
        /// </summary>
        public static DataTable ToDataTable<T>(List<T> data)
        {
            var properties = TypeDescriptor.GetProperties(typeof(T));
            DataTable table = new DataTable("runtimeTable");
            for (int i = 0; i < properties.Count; i++)
            {
                PropertyDescriptor prop = properties[i];
                // Nullable unwrapping matches `CreateTableSchema`; keep the two in step so both
                // overloads give identical column types.
                if (prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                    table.Columns.Add(prop.Name, prop.PropertyType.GetGenericArguments()[0]);
                else
                {
                    table.Columns.Add(prop.Name, prop.PropertyType);
                }
            }
            // As in the other overload, one buffer is reused across items, with its length fixed
            // to the property count.
            object[] values = new object[properties.Count];
            foreach (T item in data)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = properties[i].GetValue(item);
                }
                table.Rows.Add(values);
            }
            return table;
        }

    }
}
