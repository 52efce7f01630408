// Reads the Amazon order history page that the browser shows, in the account's own session.
// The result is what AmazonOrderReader reads (format version 1): the orders of the page with their
// shipments and items, the link to the next page ("next") and the number of orders the page names
// ("count"). It runs synchronously (ExecuteScriptAsync), so the value of the last expression is
// the result.
(function () {
    var months = 'Januar|Februar|März|April|Mai|Juni|Juli|August|September|Oktober|November|Dezember|' +
        'January|February|March|May|June|July|October|December';
    var datePattern = new RegExp('\\d{1,2}\\.?\\s+(?:' + months + ')\\s+\\d{4}|(?:' + months + ')\\s+\\d{1,2},\\s+\\d{4}');
    var totalPattern = /(?:Summe|Gesamtsumme|Total)\s*((?:€|EUR)\s*-?\d[\d.,]*|-?\d[\d.,]*\s*(?:€|EUR))/i;
    var orderNumberPattern = /\b(?:\d{3}|D\d{2})-\d{7}-\d{7}\b/;
    var productLinks = 'a[href*="/dp/"], a[href*="/gp/product/"]';

    function text(node) {
        return node ? node.textContent.replace(/\s+/g, ' ').trim() : '';
    }

    function match(pattern, value, group) {
        var found = pattern.exec(value);
        return found ? found[group || 0].trim() : '';
    }

    function asinOf(link) {
        return match(/\/(?:dp|gp\/product)\/([A-Z0-9]{10})/i, link.getAttribute('href') || '', 1);
    }

    function asinsIn(element) {
        var asins = {};
        element.querySelectorAll(productLinks).forEach(function (link) {
            var asin = asinOf(link);
            if (asin) asins[asin.toUpperCase()] = true;
        });
        return Object.keys(asins).length;
    }

    // The element of one item: the largest one around its link that names no other article.
    function itemElement(link, box) {
        var element = link;
        while (element.parentElement && element.parentElement !== box && asinsIn(element.parentElement) <= 1)
            element = element.parentElement;
        return element;
    }

    function items(box) {
        var seen = {};
        var result = [];
        box.querySelectorAll(productLinks).forEach(function (link) {
            // the picture of an article links to it too, without its title
            var asin = asinOf(link).toUpperCase();
            var title = link.querySelector('img') ? '' : text(link);
            if (!asin || !title || seen[asin]) return;
            seen[asin] = true;
            var element = itemElement(link, box);
            var item = { title: title, asin: asin };
            var price = text(element.querySelector('.a-price .a-offscreen, .a-color-price'));
            if (price) item.price = price;
            var quantity = parseInt(text(element.querySelector('.product-image__qty, .item-view-qty')), 10);
            if (quantity > 0) item.quantity = quantity;
            result.push(item);
        });
        return result;
    }

    function order(card) {
        var head = card.querySelector('.order-header') || card;
        var headText = text(head);
        var boxes = Array.prototype.slice.call(card.querySelectorAll('.delivery-box, .shipment'));
        if (boxes.length === 0) boxes = [card];
        return {
            orderNumber: match(orderNumberPattern, headText) || match(orderNumberPattern, text(card)),
            date: match(datePattern, headText),
            total: match(totalPattern, headText, 1),
            shipments: boxes.map(function (box) { return { items: items(box) }; }),
            charges: []
        };
    }

    var cards = Array.prototype.slice.call(document.querySelectorAll('.order-card, .js-order-card'));
    cards = cards.filter(function (card) {
        return !cards.some(function (other) { return other !== card && other.contains(card); });
    });

    var result = { version: 1, orders: cards.map(order) };

    var next = document.querySelector('ul.a-pagination li.a-last:not(.a-disabled) a');
    if (next && next.href) result.next = next.href;

    var count = parseInt(text(document.querySelector('.num-orders')).replace(/\D/g, ''), 10);
    if (!isNaN(count)) result.count = count;

    return result;
})();
