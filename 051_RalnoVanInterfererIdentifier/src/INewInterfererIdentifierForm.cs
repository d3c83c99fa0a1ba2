/*
 * Contract for a disposable modal dialog that exposes a new interferer identifier's name, category
 * id and option flags as read-only properties.
 */
using System;
using System.Windows.Forms;

namespace RalnoVan.InterfererIdentifier;

public interface INewInterfererIdentifierForm : IDisposable
{
    string ItsNewInterfererIdentifierName { get; }

    int ItsNewInterfererCategoryId { get; }

    bool IsNameNew { get; }

    bool ItsAddToExistingInterfererIdentifierFlag { get; }

    bool ItsUseExistingOutlineFlag { get; }

    bool ItsSubmitToLibraryFlag { get; }

    DialogResult ShowDialog();
}
